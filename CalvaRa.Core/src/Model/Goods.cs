using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Model
{
    /// <summary>
    /// Класс - представление модели товара
    /// </summary>
    public class Goods
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public virtual int GoodsId { get; set; }

        /// <summary>
        /// Идентификатор группы товаров
        /// </summary>
        public virtual int GroupId { get; set; }

        /// <summary>
        /// Код товара
        /// </summary>
        public virtual string Code { get; set; }

        /// <summary>
        /// Штрих-код
        /// </summary>
        public virtual string Barcode { get; set; }

        /// <summary>
        /// Артикул
        /// </summary>
        public virtual string Vendorcode { get; set; }

        /// <summary>
        /// Название
        /// </summary>
        public virtual string GoodsName { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// Цена
        /// </summary>
        public virtual decimal Price { get; set; }

        /// <summary>
        /// Тип налога
        /// </summary>
        public virtual TaxType Tax { get; set; }

        /// <summary>
        /// Единица измерения
        /// </summary>
        public virtual string Unit { get; set; }

        /// <summary>
        /// Код алкогольной продукции
        /// </summary>
        public virtual string AlcoholCode { get; set; }

        /// <summary>
        /// Признак "Удален"
        /// </summary>
        public virtual bool IsDeleted { get; set; }


        /// <summary>
        /// Используется в процессе чека, скрыта в базе
        /// </summary>
        public virtual double Count { get; set; }

        /// <summary>
        /// Название налога
        /// </summary>
        public virtual string TaxName
        {
            // Text for the report; an unknown tax type gives an empty string.
            get
            {
                switch (Tax)
                {
                    case TaxType.Vat18:
                        return "НДС 18%";
                    case TaxType.Vat10:
                        return "НДС 10%";
                    case TaxType.Vat18118:
                        return "НДС 18/118";
                    case TaxType.Vat10110:
                        return "НДС 10/110";
                    case TaxType.Without:
                        return "НДС 0%";
                    case TaxType.NoTax:
                        return "Без НДС";
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
