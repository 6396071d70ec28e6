/*
 * Criteria for the remains report. A null GroupId or StoreId means all groups or stores, and an
 * empty Count turns off the Sign comparison.
 */
using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Model.Filters
{
    public class RemainsFilter
    {
        public int? GroupId { get; set; }

        public int? StoreId { get; set; }

        public string Count { get; set; }

        public MathSignEnum Sign { get; set; }
    }
}
