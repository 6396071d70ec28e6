/*
 * One url entry of an incoming-documents list. The element's text becomes Url, and the replyId,
 * fileId and timestamp attributes fill the other properties, each null when its attribute is
 * absent.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class IncomingDocumentUrl
    {
        [XmlText]
        public string Url { get; set; }

        [XmlAttribute("replyId")]
        public string ReplyId { get; set; }

        [XmlAttribute("fileId")]
        public string FileId { get; set; }

        [XmlAttribute("timestamp")]
        public string Timestamp { get; set; }
    }
}
