/*
 * Gathers the repeated InformBItem elements of a position into one list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class InformB
    {
        [XmlElement("InformBItem")]
        public List<InformBItem> Items { get; set; }
    }
}
