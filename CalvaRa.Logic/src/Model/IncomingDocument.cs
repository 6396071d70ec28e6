/*
 * Flattened form of one incoming document: the URL and attributes taken from IncomingDocumentUrl,
 * plus a DocumentType that IncomingDocumentsParser infers from the URL.
 */
using CalvaRa.Logic.Helpers;

namespace CalvaRa.Logic.Model
{
    public class IncomingDocument
    {
        public DocumentType Type { get; set; }
        public string Url { get; set; }
        public string ReplyId { get; set; }
        public string FileId { get; set; }
        public string Timestamp { get; set; }
    }
}
