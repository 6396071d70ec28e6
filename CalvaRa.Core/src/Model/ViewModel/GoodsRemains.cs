/*
 * One row of the remains report. Sum is computed on each read as Price times Count; for example,
 * price 12.50 with count 4 gives 50.00.
 */
namespace CalvaRa.Core.Model.ViewModel
{
    public class GoodsRemains
    {
        public int GoodsId { get; set; }
        public string GoodsName { get; set; }

        public int GroupId { get; set; }
        public string GroupName { get; set; }

        public double Count { get; set; }
        public decimal Price { get; set; }
        public decimal Sum
        {
            get
            {
                return Price * (decimal)Count;
            }
        }
    }
}
