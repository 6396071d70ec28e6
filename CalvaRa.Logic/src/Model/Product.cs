/*
 * Maps an EGAIS product element onto properties through XmlSerializer attributes; the producer and
 * importer reuse the Client shape.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    /// <summary>
    /// Алкогольная продукция из справочника ЕГАИС.
    /// </summary>
    [XmlRoot("Product")]
    public class Product
    {
        [XmlElement("FullName")]
        public string FullName { get; set; }

        [XmlElement("ShortName")]
        public string ShortName { get; set; }

        /// <summary>
        /// The XmlElement names must match the document, not the property names: AlcCode, AlcVolume
        /// and ProductVCode map to longer names.
        /// </summary>
        [XmlElement("AlcCode")]
        public string AlcoholCode { get; set; } //Код продукции

        /// <summary>
        /// Held as text, so deserialization does not depend on the number format.
        /// </summary>
        [XmlElement("Capacity")]
        public string Capacity { get; set; } //Емкость упаковки

        [XmlElement("AlcVolume")]
        public string AlcoholVolume { get; set; } //Содержание спирта

        [XmlElement("ProductVCode")]
        public string ProductTypeCode { get; set; } //Код вида продукции

        [XmlElement("Producer")]
        public Client Producer { get; set; }

        [XmlElement("Importer")]
        public Client Importer { get; set; }
    }
}
