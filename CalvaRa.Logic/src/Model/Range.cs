using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    //Диапазон акцизных марок
    public class Range
    {
        [XmlElement("Identity")]
        public string Identity { get; set; } //Идентификатор диапазона марок. Должен быть уникален в пределах поставки.

        [XmlElement("Rank")]
        public string Rank { get; set; } //Разряд марок

        /// <summary>
        /// Stored as text, so leading zeros are kept.
        /// </summary>
        [XmlElement("Start")]
        public string Start { get; set; } //Номер начальной марки. Выбирается одно из следующих полей

        [XmlElement("Last")]
        public string Last { get; set; } //Номер конечной марки
    }
}
