using CalvaRa.Helper;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Model.ViewModel
{
    /// <summary>
    /// Статистика по кассовой машине за период
    /// </summary>
    public class CashregisterStatistic
    {
        /// <summary>
        /// Номер кассовой машины
        /// </summary>
        public string FactoryNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Тип кассовой машины
        /// </summary>
        public string CashregisterType
        {
            get;
            set;
        }

        /// <summary>
        /// Количество чеков
        /// </summary>
        public int CheckCount
        {
            get;
            set;
        }

        /// <summary>
        /// Суммарная стоимость
        /// </summary>
        public decimal Sum
        {
            get;
            set;
        }
    }
}
