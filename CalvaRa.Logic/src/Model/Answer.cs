using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    /// <summary>
    /// Ответ УТМ на отправленный запрос: url несет идентификатор запроса.
    /// </summary>
    [XmlRoot("A")]
    public class Answer
    {
        [XmlElement("url")]
        public string Url { get; set; }
    }
}
