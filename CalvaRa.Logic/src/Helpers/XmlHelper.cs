/*
 * Strips XML namespaces from a document so that elements can be found and deserialized by local
 * name alone. Every string-based parser here runs its input through this before calling
 * GetElementsByTagName.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace CalvaRa.Logic.Helpers
{
    public static class XmlHelper
    {
        public static XmlDocument RemoveXmlns(string xml)
        {
            // DTDs are refused and no resolver is set, so input containing a DOCTYPE makes the
            // load throw.
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null,
                IgnoreWhitespace = true
            };
            XDocument document;
            using (var reader = XmlReader.Create(new StringReader(xml), settings))
            {
                document = XDocument.Load(reader);
            }

            // Removes xmlns declarations from the elements below the root. The root's own
            // declarations are left in place.
            document.Root.Descendants().Attributes().Where(x => x.IsNamespaceDeclaration).Remove();

            foreach (XElement element in document.Descendants())
            {
                // Renames every element, the root included, to its local name. Attribute names are
                // not changed.
                element.Name = element.Name.LocalName;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(document.CreateReader());

            return xmlDoc;
        }
    }
}
