namespace CalvaRa.Core.ViewModel
{
    /// <summary>
    /// Строка таблицы остатков
    /// </summary>
    public class RemainsRow
    {
        /// <summary>
        /// Код склада
        /// </summary>
        public string StoreId
        {
            get;
            set;
        }

        /// <summary>
        /// Название склада
        /// </summary>
        public string StoreName
        {
            get;
            set;
        }

        /// <summary>
        /// Количество товара
        /// </summary>
        public double Count
        {
            get;
            set;
        }
    }
}
