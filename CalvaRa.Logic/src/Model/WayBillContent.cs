/*
 * Gathers every Position element under Content into one list, in document order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class WayBillContent
    {
        [XmlElement("Position")]
        public List<Position> Position { get; set; }
    }
}
