/*
 * Holds the OperationResult block of a ticket, keeping the raw result text and exposing it as a
 * ConclusionType.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class OperationResult
    {
        [XmlElement("OperationName")]
        public string OperationName { get; set; }

        /// <summary>
        /// Raw text of the OperationResult child element. Conclusion gives its mapped value.
        /// </summary>
        [XmlElement("OperationResult")]
        public string _conclusion { get; set; }

        public ConclusionType Conclusion
        {
            get
            {
                // Matching is exact and case-sensitive, so "accepted", a missing element (null) or
                // any other text gives Unknown. Because Conclusion is read-only, XmlSerializer
                // skips it.
                switch (_conclusion)
                {
                    case "Accepted":
                        return ConclusionType.Accepted;
                    case "Rejected":
                        return ConclusionType.Rejected;
                    default:
                        return ConclusionType.Unknown;
                }
            }
        }

        [XmlElement("OperationComment")]
        public string OperationComment { get; set; }

        [XmlElement("OperationDate")]
        public string OperationDate { get; set; }
    }
}
