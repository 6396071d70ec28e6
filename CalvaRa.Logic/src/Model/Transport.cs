/*
 * Transport section of a waybill, read by XmlSerializer from the Transport element of
 * WayBillHeader. Each TRAN_ element maps one-to-one to a string property of the same name, and the
 * values are kept as found without parsing.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    /// <summary>
    /// Any element missing from the input leaves its property null, so callers should expect
    /// partial transport data.
    /// </summary>
    public class Transport
    {
        [XmlElement("TRAN_TYPE")]
        public string TRAN_TYPE { get; set; } //Тип транспорта по ТТН

        [XmlElement("TRAN_COMPANY")]
        public string TRAN_COMPANY { get; set; } //Компания-перевозчик

        [XmlElement("TRAN_CAR")]
        public string TRAN_CAR { get; set; } //Параметры транспортного средства

        [XmlElement("TRAN_TRAILER")]
        public string TRAN_TRAILER { get; set; } //Параметры прицепа

        [XmlElement("TRAN_CUSTOMER")]
        public string TRAN_CUSTOMER { get; set; } //Заказчик

        [XmlElement("TRAN_DRIVER")]
        public string TRAN_DRIVER { get; set; } //Водитель

        [XmlElement("TRAN_LOADPOINT")]
        public string TRAN_LOADPOINT { get; set; } //Перегрузочный пункт

        [XmlElement("TRAN_UNLOADPOINT")]
        public string TRAN_UNLOADPOINT { get; set; } //Пункт разгрузки

        [XmlElement("TRAN_REDIRECT")]
        public string TRAN_REDIRECT { get; set; } //Переадресация грузополучателя по ТТН

        [XmlElement("TRAN_FORWARDER")]
        public string TRAN_FORWARDER { get; set; } //Экспедитор
    }
}
