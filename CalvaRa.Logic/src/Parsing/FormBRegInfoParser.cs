/*
 * Strips namespaces and deserializes the first TTNInformBReg element, which may sit inside an
 * envelope, into FormBRegInfo. If there is none, nodes[0] is null and the call throws.
 */
using System.Xml;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Model;

namespace CalvaRa.Logic.Parsing
{
    public class FormBRegInfoParser
    {
        public FormBRegInfo Parse(string xml)
        {
            XmlDocument xmlDocument = XmlHelper.RemoveXmlns(xml);
            XmlNodeList nodes = xmlDocument.GetElementsByTagName("TTNInformBReg");
            return XMLDeserializer<FormBRegInfo>.Deserialize(nodes[0].OuterXml);
        }
    }
}
