using System;
using CalvaRa.Helper.Enums;
using CalvaRa.Helper;

namespace CalvaRa.Core.Model.Filters
{
    /// <summary>
    /// Класс фильтра, для структуры продаж
    /// </summary>
    public class SaleFilter
    {
        /// <summary>
        /// Дата с
        /// </summary>
        public DateTime FromDate { get; set; }

        /// <summary>
        /// Дата по
        /// </summary>
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Тип налога
        /// </summary>
        public int? Tax { get; set; }

        /// <summary>
        /// Идентификатор группы товаров
        /// </summary>
        public int? GroupId { get; set; }

        /// <summary>
        /// Регистрационный номер ККТ
        /// </summary>
        public string FactoryNumber { get; set; }

        public override string ToString()
        {
            // Tax holds a TaxType value, the goods' VAT rate.
            return string.Format("Дата с: {0:dd.MM.yyyy HH:mm}, дата по: {1:dd.MM.yyyy HH:mm}, налог: {2}, группа: {3}, ккт: {4}",
                this.FromDate, this.ToDate, this.Tax.HasValue ? ((TaxType)this.Tax.Value).GetTypeDescription() : "любой",
                this.GroupId.HasValue ? this.GroupId.ToString() : "любая", 
                string.IsNullOrEmpty(this.FactoryNumber) ? "любая" : this.FactoryNumber);
        }
    }
}
