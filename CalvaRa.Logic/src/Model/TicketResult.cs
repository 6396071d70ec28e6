/*
 * Conclusion block of a ticket. It stores the Conclusion text as found and maps it to
 * ConclusionType when read.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class TicketResult
    {
        [XmlElement("Conclusion")]
        public string _conclusion { get; set; }

        public ConclusionType Conclusion
        {
            get
            {
                // Uses the same exact, case-sensitive rule as OperationResult: only "Accepted" and
                // "Rejected" map to themselves, and everything else, null included, maps to
                // Unknown.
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

        [XmlElement("ConclusionDate")]
        public string ConclusionDate { get; set; }

        [XmlElement("Comments")]
        public string Comments { get; set; }
    }
}
