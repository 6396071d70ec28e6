using System;
using CalvaRa.Helper.Enums;
using CalvaRa.Helper;

namespace CalvaRa.Core.Model.Filters
{
    /// <summary>
    /// Класс фильтра для чеков
    /// </summary>
    public class CheckFilter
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
        /// Номер смены
        /// </summary>
        public int? Session { get; set; }

        /// <summary>
        /// Номер чека
        /// </summary>
        public int? CheckNumber { get; set; }

        /// <summary>
        /// Тип оплаты
        /// </summary>
        public int? PayType { get; set; }

        /// <summary>
        /// Тип расчета
        /// </summary>
        public int? CalculationType { get; set; }

        /// <summary>
        /// Регистрационный номер ККТ
        /// </summary>
        public string FactoryNumber { get; set; }

        public override string ToString()
        {
            // Unset filter fields are shown as "any" so the filter can be read as text.
            return string.Format("Дата с: {0:dd.MM.yyyy HH:mm}, дата по: {1:dd.MM.yyyy HH:mm}, смена: {2}, чек: {3}, тип: {4}, оплата: {5}, ккт: {6}",
                this.FromDate, this.ToDate, this.Session.HasValue ? this.Session.ToString() : "любая", this.CheckNumber.HasValue ?
                this.CheckNumber.ToString() : "любой", this.CalculationType.HasValue ?((CalculationTypeEnum)this.CalculationType.Value).GetTypeDescription() : "любой",
                this.PayType.HasValue ? ((PayTypeEnum)this.PayType.Value).GetTypeDescription() : "любая", 
                string.IsNullOrEmpty(this.FactoryNumber) ? "любая" : this.FactoryNumber);
        }
    }
}
