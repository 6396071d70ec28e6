using System;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Model.Filters
{
    /// <summary>
    /// Фильтр статистики по кассовым машинам
    /// </summary>
    public class CashregisterStatisticFilter
    {
        /// <summary>
        /// Начальная дата
        /// </summary>
        public DateTime FromDate
        {
            get;
            set;
        }

        /// <summary>
        /// Конечная дата
        /// </summary>
        public DateTime ToDate
        {
            get;
            set;
        }

        /// <summary>
        /// Номер кассовой машины
        /// </summary>
        public string FactoryNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Тип оплаты (может быть пустым)
        /// </summary>
        public int? PayType
        {
            get;
            set;
        }

        /// <summary>
        /// Признак расчета (может быть пустым)
        /// </summary>
        public int? CalculationType
        {
            get;
            set;
        }

        /// <summary>
        /// Информация по фильтру
        /// </summary>
        public override string ToString()
        {
            // A summary for display. Unset filters show as "любой" or "любая", and an empty
            // factory number shows as "любая".
            return string.Format("Дата с: {0:dd.MM.yyyy HH:mm}, дата по: {1:dd.MM.yyyy HH:mm}, тип: {2}, оплата: {3}, ккт: {4}",
                FromDate,
                ToDate,
                (CalculationType.HasValue) ? EnumHelper.GetTypeDescription((CalculationTypeEnum)CalculationType.Value) : "любой",
                PayType.HasValue ? EnumHelper.GetTypeDescription((PayTypeEnum)PayType.Value) : "любая",
                string.IsNullOrEmpty(FactoryNumber) ? "любая" : FactoryNumber);
        }
    }
}
