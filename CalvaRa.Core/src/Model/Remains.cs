namespace CalvaRa.Core.Model
{
    /// <summary>
    /// Класс описывающий товарные остатки
    /// </summary>
    public class Remains
    {
        /// <summary>
        /// Идентификатор записи
        /// </summary>
        public virtual int RemainsId { get; set; }

        /// <summary>
        /// Идентификатор товара
        /// </summary>
        public virtual int GoodsId { get; set; }

        /// <summary>
        /// Идентификатор склада
        /// </summary>
        public virtual int StoreId { get; set; }

        /// <summary>
        /// Количество
        /// </summary>
        public virtual double Count { get; set; }

        /// <summary>
        /// Версия записи для контроля изменения
        /// </summary>
        public virtual int Version { get; set; }
    }
}
