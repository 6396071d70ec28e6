namespace CalvaRa.Core.Model
{
    ///<summary>
    /// Класс представления типа алкогольной продукции
    ///</summary>
    public class AlcoholType
    {
        ///<summary>
        /// Код
        ///</summary>
        public virtual string Code { get; set; }

        ///<summary>
        /// Название
        ///</summary>
        public virtual string TypeName { get; set; }
    }
}
