using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    /// <summary>
    /// One line of a waybill; element names must match the incoming XML exactly.
    /// </summary>
    public class Position
    {
        [XmlElement("Product")]
        public Product Product { get; set; } //Описание товара

        [XmlElement("Pack_ID")]
        public string PackId { get; set; }

        /// <summary>
        /// Parsed with invariant XML number rules, so the decimal separator must be a dot.
        /// </summary>
        [XmlElement("Quantity")]
        public double Quantity { get; set; } //Количество

        [XmlElement("Price")]
        public decimal Price { get; set; } //Цена. Без НДС и акциза, без скидок и наценок

        [XmlElement("Party")]
        public string Party { get; set; } //Партия

        [XmlElement("Identity")]
        public string Identity { get; set; } //Порядковый номер в сроке документа

        /// <summary>
        /// InformA and InformB stay null when their elements are absent.
        /// </summary>
        [XmlElement("InformA")]
        public InformA InformA { get; set; }

        [XmlElement("InformB")]
        public InformB InformB { get; set; }

    }
}
