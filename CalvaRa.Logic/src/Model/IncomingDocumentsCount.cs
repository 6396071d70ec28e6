/*
 * Reads the total and ver elements under an A root. A non-numeric total makes XmlSerializer throw.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    [XmlRoot("A")]
    public class IncomingDocumentsCount
    {
        [XmlElement("total")]
        public int Count { get; set; }

        [XmlElement("ver")]
        public string Version { get; set; }
    }
}
