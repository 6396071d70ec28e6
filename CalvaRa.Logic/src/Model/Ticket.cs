/*
 * Root of a Ticket reply, produced by TicketParser. It holds the identifying fields and two
 * optional blocks: Result for the ticket's conclusion and OperationResult for the outcome of an
 * operation.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    [XmlRoot("Ticket")]
    public class Ticket
    {
        [XmlElement("TicketDate")]
        public string TicketDate { get; set; }

        [XmlElement("Identity")]
        public string Identity { get; set; } //Идентификатор квитанции - ID документа, в ответ на который создается данная квитанция

        [XmlElement("DocId")]
        public string DocId { get; set; }

        [XmlElement("TransportId")]
        public string TransportId { get; set; }

        /// <summary>
        /// The element is named RegID with a capital D, unlike the property, and the serializer
        /// matches names case-sensitively.
        /// </summary>
        [XmlElement("RegID")]
        public string RegId { get; set; } //Идентификатор регистровой записи квитанции

        [XmlElement("DocHash")]
        public string DocHash { get; set; }

        [XmlElement("DocType")]
        public string DocType { get; set; }

        /// <summary>
        /// Either result block is null when its element is absent, so check it before reading
        /// Conclusion.
        /// </summary>
        [XmlElement("Result")]
        public TicketResult Result { get; set; }

        [XmlElement("OperationResult")]
        public OperationResult OperationResult { get; set; }
    }
}
