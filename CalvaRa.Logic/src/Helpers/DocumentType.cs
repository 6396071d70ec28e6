using System.ComponentModel;

namespace CalvaRa.Logic.Helpers
{
    /// <summary>
    /// Типы документов
    /// Values are assigned explicitly, so reordering members keeps their numbers.
    /// </summary>
    public enum DocumentType
    {
        [Description("Неизвестно")]
        Unknown = 0,

        [Description("Накладная (ТТН)")]
        WayBill = 1,

        [Description("Форма Б")]
        FORMBREGINFO = 2,

        [Description("Справочник организации")]
        ReplyPartner = 3,

        [Description("Справочник алкогольной продукции")]
        ReplyAP = 4,

        [Description("Остатки")]
        ReplyRests = 5,

        [Description("Квитанция")]
        Ticket = 6
    }
}
