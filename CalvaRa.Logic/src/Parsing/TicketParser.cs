/*
 * Strips namespaces and deserializes the first Ticket element into a Ticket. If the input has no
 * Ticket element, nodes[0] is null and the call throws.
 */
using System.Xml;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Model;

namespace CalvaRa.Logic.Parsing
{
    public class TicketParser
    {
        public Ticket Parse(string xml)
        {
            XmlDocument xmlDocument = XmlHelper.RemoveXmlns(xml);
            XmlNodeList nodes = xmlDocument.GetElementsByTagName("Ticket");
            return XMLDeserializer<Ticket>.Deserialize(nodes[0].OuterXml);
        }
    }
}
