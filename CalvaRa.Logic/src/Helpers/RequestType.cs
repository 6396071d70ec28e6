/*
 * Lists the kinds of request that AddressWrapper turns into endpoint paths, each with a Russian
 * display text in a Description attribute.
 */
using System.ComponentModel;

namespace CalvaRa.Logic.Helpers
{
    /// <summary>
    /// Values are implicit, 0 to 6 in declaration order, so inserting or reordering members
    /// renumbers them.
    /// </summary>
    public enum RequestType {
        [Description("Количество входящих документов")]
        GetIncomingDocumentsCount,

        [Description("Входящие документы")]
        GetIncomingDocuments,

        [Description("Справочник организации")]
        OrganizationHandbook,

        [Description("Справочник алкогольной продукции")]
        AlcoholHandbook,

        [Description("Информация о товаре")]
        AlcoholByCode,

        [Description("Входящие документы определенного типа")]
        GetIncomingDocumentsByType,

        [Description("Запрос остатков")]
        GetRests,
    }
}
