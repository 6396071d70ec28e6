using CalvaRa.Core.Helpers;
using CalvaRa.Helper.Enums;
using NHibernate;
using CalvaRa.Helper;

namespace CalvaRa.Core.Model.ViewModel
{
    /// <summary>
    /// Класс для отображения структуры продаж
    /// </summary>
    public class Sale
    {
        /// <summary>
        /// Идентификатор товара
        /// </summary>
        public int GoodsId { get; set; }

        /// <summary>
        /// Название группы
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Название товара
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// Цена
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Тип налога
        /// </summary>
        public TaxType Tax { get; set; }

        /// <summary>
        /// Количество
        /// </summary>
        public double Count { get; set; }

        /// <summary>
        /// Сумма
        /// </summary>
        public decimal Sum { get; set; }

        /// <summary>
        /// Налоговая ставка словами
        /// </summary>
        public string TaxString
        {
            get
            {
                // Worked out on every read from Tax, so it always matches the current tax type and
                // is never stored.
                return Tax.GetTypeDescription();
            }
        }
    }
}
