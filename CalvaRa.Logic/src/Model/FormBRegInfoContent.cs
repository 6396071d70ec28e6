/*
 * Gathers each Position element under Content into Positions, in document order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    [XmlRoot("Content")]
    public class FormBRegInfoContent
    {
        [XmlElement("Position")]
        public List<InformBPosition> Positions { get; set; }
    }
}
