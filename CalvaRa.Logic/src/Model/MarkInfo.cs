using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    /// <summary>
    /// Информация об акцизных марках позиции справки Б.
    /// </summary>
    public class MarkInfo
    {
        [XmlElement("Type")]
        public string Type { get; set; } //Тип марки

        [XmlElement("Range")]
        public List<Range> Ranges { get; set; }
    }
}
