/*
 * One Position of a Form B registration content, pairing the position's Identity with its
 * InformBRegId.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    [XmlRoot("Position")]
    public class InformBPosition
    {
        [XmlElement("Identity")]
        public string Identity { get; set; }

        [XmlElement("InformBRegId")]
        public string InformBRegId { get; set; }
    }
}
