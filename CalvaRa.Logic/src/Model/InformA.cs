using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class InformA
    {
        /// <summary>
        /// Null when the element is missing.
        /// </summary>
        [XmlElement("RegId")]
        public string RegId { get; set; } //Идентификатор регистровой записи Импортированного АП
    }
}
