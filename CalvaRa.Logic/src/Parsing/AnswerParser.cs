/*
 * Strips namespaces, takes the first A element in document order and deserializes it as an Answer.
 * If the input has no A element, nodes[0] is null and the call throws.
 */
using System.Xml;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Model;

namespace CalvaRa.Logic.Parsing
{
    public class AnswerParser
    {
        public Answer Parse(string xml)
        {
            XmlDocument xmlDocument = XmlHelper.RemoveXmlns(xml);
            XmlNodeList nodes = xmlDocument.GetElementsByTagName("A");
            return XMLDeserializer<Answer>.Deserialize(nodes[0].OuterXml);
        }
    }
}
