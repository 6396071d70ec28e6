/*
 * Represents one line of a receipt with its goods, tax type, price and quantity, and derives the
 * line cost and a tax description from them.
 */
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Model
{
    /// <summary>
    /// Позиция в чеке
    /// </summary>
    public class CheckPosition
    {
        public virtual int Id
        {
            get;
            set;
        }

        public virtual int CheckId
        {
            get;
            set;
        }

        public virtual int GoodsId
        {
            get;
            set;
        }

        public virtual TaxType Tax
        {
            get;
            set;
        }

        public virtual decimal Price
        {
            get;
            set;
        }

        public virtual double Count
        {
            get;
            set;
        }

        public virtual string GoodsName
        {
            get;
            set;
        }

        /// <summary>
        /// Count is converted from double to decimal before multiplying. Example: Price 12.50 and
        /// Count 2.5 give 31.25. The value is recomputed on each read.
        /// </summary>
        public virtual decimal Cost
        {
            get
            {
                return Price * (decimal)Count;
            }
        }

        public virtual string TaxString
        {
            get
            {
                return EnumHelper.GetTypeDescription(Tax);
            }
        }
    }
}
