namespace CalvaRa.Core.Model
{
    /// <summary>
    /// Класс модели корневого склада
    /// </summary>
    public class Store
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public virtual int StoreId { get; set; }

        /// <summary>
        /// Название
        /// </summary>
        public virtual string StoreName { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// Это стандартный магазин?
        /// </summary>
        public virtual bool IsDefault { get; set; }

        /// <summary>
        /// The name is what appears when a store is shown in a list.
        /// </summary>
        public override string ToString()
        {
            return this.StoreName;
        }
    }
}
