/*
 * Collects every Product element of a reply, at any depth and in document order, and deserializes
 * each into its own Product.
 */
using System.Collections.Generic;
using System.Xml;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Model;

namespace CalvaRa.Logic.Parsing
{
    public class ProductParser
    {
        public List<Product> Parse(string xml)
        {
            var products = new List<Product>();
            XmlDocument xmlDocument = XmlHelper.RemoveXmlns(xml);
            // All descendants are searched, so a Product nested inside another Product is returned
            // as well. No match gives an empty list.
            XmlNodeList nodes = xmlDocument.GetElementsByTagName("Product");
            foreach (XmlNode node in nodes)
            {
                var product = XMLDeserializer<Product>.Deserialize(node.OuterXml);
                products.Add(product);
            }


            return products;
        }
    }
}
