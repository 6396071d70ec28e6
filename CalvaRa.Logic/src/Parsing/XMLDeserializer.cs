/*
 * Deserializes an XML string into T, creating a new XmlSerializer on each call. Malformed XML, or
 * XML whose root does not match T, throws InvalidOperationException.
 */
using System.IO;
using System.Xml.Serialization;

namespace CalvaRa.Logic.Parsing
{
    public static class XMLDeserializer<T>
    {
        public static T Deserialize(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (TextReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
