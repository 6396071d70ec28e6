/*
 * Reads an A root that holds repeated url elements into one list, which IncomingDocumentsParser
 * then takes as input.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    [XmlRoot("A")]
    public class IncomingDocumentsUrl
    {
        [XmlElement("url")]
        public List<IncomingDocumentUrl> Documents { get; set; }
    }
}
