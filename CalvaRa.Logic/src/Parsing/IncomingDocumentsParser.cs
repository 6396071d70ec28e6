/*
 * Turns a deserialized url list into IncomingDocument objects. It copies each entry's URL and
 * attributes and infers the document type from a folder name in the URL.
 */
using System.Collections.Generic;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Model;

namespace CalvaRa.Logic.Parsing
{
    public class IncomingDocumentsParser
    {
        /// <summary>
        /// Throws when documentsUrl or documentsUrl.Documents is null; an empty list yields an empty result.
        /// </summary>
        public List<IncomingDocument> Parse(IncomingDocumentsUrl documentsUrl)
        {
            var list = new List<IncomingDocument>();
            // The output keeps the input order, with one entry per url.
            foreach (var item in documentsUrl.Documents)
            {
                var doc = new IncomingDocument()
                              {
                                  Url = item.Url,
                                  Type = GetTypeByURL(item.Url),
                                  ReplyId = item.ReplyId,
                                  FileId = item.FileId,
                                  Timestamp = item.Timestamp
                              };
                list.Add(doc);
            }

            return list;
        }

        private DocumentType GetTypeByURL(string url)
        {
            if(url.Contains("/FORMBREGINFO/")) return DocumentType.FORMBREGINFO;
            if(url.Contains("/WayBill/")) return DocumentType.WayBill;
            if(url.Contains("/ReplyPartner/")) return DocumentType.ReplyPartner;
            if(url.Contains("/ReplyAP/")) return DocumentType.ReplyAP;
            return DocumentType.Unknown;
        }
    }
}
