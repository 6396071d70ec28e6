/*
 * Builds the remains table shown for one goods item: one row per store with a nonzero balance,
 * followed by a total row. Balances come from the RemainsProvider rows for that goods, and each
 * store name is looked up separately through StoreProvider.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaRa.Core.Providers;
using CalvaRa.Core.ViewModel;

namespace CalvaRa.Core.Logic
{
    public static class RemainsFacade
    {
        /// <summary>
        /// Получение таблицы остатков по заданному товару
        /// </summary>
        /// <param name="goodsId"></param>
        /// <returns></returns>
        public static List<RemainsRow> GetRemains(int goodsId)
        {
            var result = new List<RemainsRow>();
            var remainsList = new RemainsProvider().FindRemainsByGoodsId(goodsId);
            foreach (var remains in remainsList)
            {
                // Rows with a zero balance are skipped, so stores holding none of the goods do not
                // appear in the table.
                if (remains.Count != 0)
                {
                    var row = new RemainsRow
                                  {
                                      StoreId = remains.StoreId.ToString(),
                                      Count = remains.Count
                                  };

                    // A new provider and a separate store lookup are made for each row that is
                    // kept.
                    row.StoreName = new StoreProvider().GetById(remains.StoreId).StoreName;

                    result.Add(row);
                }
            }

            // The sum is taken before this row is appended, so it covers store rows only. Example:
            // balances 3 and 2.5 give 5.5; with no kept rows the table holds just this row with 0.
            result.Add(new RemainsRow
                           {
                               StoreId = string.Empty,
                               StoreName = "Итого:",
                               Count = result.Sum(x => x.Count)
                           });

            return result;
        }
    }
}
