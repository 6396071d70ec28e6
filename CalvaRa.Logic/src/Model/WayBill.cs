/*
 * Root of a WayBill document, read by WayBillParser. It holds the Identity, a header with parties
 * and transport, and the content positions.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    [XmlRoot("WayBill")]
    public class WayBill
    {
        [XmlElement("Identity")]
        public string Identity { get; set; }

        [XmlElement("Header")]
        public WayBillHeader Header { get; set; }

        [XmlElement("Content")]
        public WayBillContent Content { get; set; }
    }
}
