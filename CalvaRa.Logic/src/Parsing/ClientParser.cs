/*
 * Collects every Client element of a reply, at any depth and in document order, and deserializes
 * each one separately.
 */
using System.Collections.Generic;
using System.Xml;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Model;

namespace CalvaRa.Logic.Parsing
{
    public class ClientParser
    {
        public List<Client> Parse(string xml)
        {
            var clients = new List<Client>();
            XmlDocument xmlDocument = XmlHelper.RemoveXmlns(xml);
            // Nested Client elements match too, since GetElementsByTagName searches all
            // descendants. No match gives an empty list.
            XmlNodeList nodes = xmlDocument.GetElementsByTagName("Client");
            foreach (XmlNode node in nodes)
            {
                var client = XMLDeserializer<Client>.Deserialize(node.OuterXml);
                clients.Add(client);
            }


            return clients;
        }
    }
}
