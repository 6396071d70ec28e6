/*
 * Strips namespaces, finds the first WayBill element in document order and deserializes it. If the
 * document has none, nodes[0] is null and the call throws.
 */
using System.Xml;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Model;

namespace CalvaRa.Logic.Parsing
{
    public class WayBillParser
    {
        public WayBill Parse(string xml)
        {
            XmlDocument xmlDocument = XmlHelper.RemoveXmlns(xml);
            XmlNodeList nodes = xmlDocument.GetElementsByTagName("WayBill");
            return XMLDeserializer<WayBill>.Deserialize(nodes[0].OuterXml);
        }
    }
}
