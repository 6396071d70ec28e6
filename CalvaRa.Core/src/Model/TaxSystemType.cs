using System.ComponentModel;

namespace CalvaRa.Core.Model
{
    /// <summary>
    /// Система налогообложения
    /// </summary>
    public enum TaxSystemType : byte
    {
        /// <summary>
        /// ОСНО
        /// </summary>
        [Description("ОСН")] TaxType1 = 0x01,
        /// <summary>
        /// УСН доход
        /// </summary>
        [Description("УСН доход")] TaxType2 = 0x02,
        /// <summary>
        /// УСН доход/расход
        /// </summary>
        [Description("УСН доход-расход")] TaxType3 = 0x04,
        /// <summary>
        /// Вмененный доход
        /// </summary>
        [Description("ЕНВД")] TaxType4 = 0x08,
        /// <summary>
        /// Единый сельхоз налог
        /// </summary>
        [Description("ЕСН")] TaxType5 = 0x10,
        /// <summary>
        /// Патент
        /// </summary>
        [Description("ПСН")] TaxType6 = 0x20
    }
}
