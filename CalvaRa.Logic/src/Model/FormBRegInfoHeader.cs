using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class FormBRegInfoHeader
    {
        [XmlElement("Identity")]
        public string Identity { get; set; }

        [XmlElement("WBRegId")]
        public string WayBillId { get; set; } //Идентификатор регистровой записи об ТТН

        /// <summary>
        /// Kept as raw text, with no parsing or validation.
        /// </summary>
        [XmlElement("EGAISFixNumber")]
        public string EGAISFixNumber { get; set; }

        [XmlElement("EGAISFixDate")]
        public string EGAISFixDate { get; set; }

        [XmlElement("WBNUMBER")]
        public string WayBillNumber { get; set; } //Номер ТТН, по которой проводится постановка на баланс МП

        /// <summary>
        /// Kept as the raw string; no date parsing is done here.
        /// </summary>
        [XmlElement("WBDate")]
        public string WayBillDate { get; set; } //Дата ТТН (ддммгггг), по которой проводится постановка на баланс МП

        /// <summary>
        /// Shipper, Consignee and Supplier are null when their elements are missing.
        /// </summary>
        [XmlElement("Shipper")]
        public Client Shipper { get; set; }

        [XmlElement("Consignee")]
        public Client Consignee { get; set; }

        [XmlElement("Supplier")]
        public Client Supplier { get; set; }
    }
}
