/*
 * Root of a TTNInformBReg document, split into a Header and a Content of positions.
 * FormBRegInfoParser fills it through XmlSerializer.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    [XmlRoot("TTNInformBReg")]
    public class FormBRegInfo
    {
        [XmlElement("Header")]
        public FormBRegInfoHeader Header { get; set; }

        [XmlElement("Content")]
        public FormBRegInfoContent Content { get; set; }
    }
}
