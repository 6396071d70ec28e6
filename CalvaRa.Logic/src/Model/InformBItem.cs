using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class InformBItem
    {
        /// <summary>
        /// Read as an opaque string.
        /// </summary>
        [XmlElement("BRegId")]
        public string BRegId { get; set; } //Идентификатор регистровой записи в КЗ товара, связанный с постановкой на баланс по форме Б

        /// <summary>
        /// Null when no MarkInfo element is present.
        /// </summary>
        [XmlElement("MarkInfo")]
        public MarkInfo MarkInfo { get; set; }
    }
}
