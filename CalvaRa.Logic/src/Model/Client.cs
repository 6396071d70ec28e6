using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    /// <summary>
    /// Организация из справочника ЕГАИС (партнер, производитель, импортер, стороны ТТН).
    /// </summary>
    [XmlRoot("Client")]
    public class Client
    {
        /// <summary>
        /// Identifiers are strings, so leading zeros are kept. Element names are case-sensitive.
        /// </summary>
        [XmlElement("ClientRegId")]
        public string ClientRegId { get; set; } //Идентификатор организации в ФС РАР

        [XmlElement("FullName")]
        public string FullName { get; set; }

        [XmlElement("ShortName")]
        public string ShortName { get; set; }

        [XmlElement("INN")]
        public string INN { get; set; }

        [XmlElement("KPP")]
        public string KPP { get; set; }

        [XmlElement("UNP")]
        public string UNP { get; set; }

        [XmlElement("RNN")]
        public string RNN { get; set; }

        /// <summary>
        /// Raw state text; OrganizationStateConverter maps it.
        /// </summary>
        [XmlElement("State")]
        public string State { get; set; }

        /// <summary>
        /// The lowercase "address" and "description" differ from the other element names and must
        /// match the XML exactly.
        /// </summary>
        [XmlElement("address")]
        public ClientAddress Address { get; set; }
    }

    /// <summary>
    /// Адрес организации.
    /// </summary>
    public class ClientAddress
    {
        /// <summary>
        /// Country and RegionCode are ints, so an empty or non-numeric element fails
        /// deserialization.
        /// </summary>
        [XmlElement("Country")]
        public int Country { get; set; } //Код страны

        [XmlElement("RegionCode")]
        public int RegionCode { get; set; } //Код региона

        [XmlElement("description")]
        public string Description { get; set; } //Адрес текстом
    }
}
