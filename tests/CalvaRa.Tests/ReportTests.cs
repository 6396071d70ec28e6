/*
 * Checks the report queries in ReportFacade and the delete and clear operations of the check and
 * remains providers, using small hand-built data sets. Each test resets the database and adds its
 * own tills, goods and receipts, dated at noon today or a day before. Report rows are turned into
 * invariant-culture strings and sorted before comparison, so the order the queries return rows in
 * does not matter. The expected strings are worked out from the prices and counts given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Providers;
using CalvaRa.Helper.Enums;
using Xunit;

namespace CalvaRa.Tests
{
    /// <summary>
    /// Отчеты и очистка: чеки, продажи, статистика по ККТ, остатки.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Midday keeps today's receipts well inside a filter that runs from midnight to 23:59:59.
        /// </summary>
        private static readonly DateTime Noon = DateTime.Today.AddHours(12);

        private static CheckFilter Today()
        {
            // The filter covers all of today, from midnight to one second before the next
            // midnight.
            return new CheckFilter { FromDate = DateTime.Today, ToDate = DateTime.Today.AddDays(1).AddSeconds(-1) };
        }

        private static void AddTill(string factoryNumber, CashRegisterType type)
        {
            new CashRegisterProvider().SaveOrUpdate(new CashRegister { FactoryNumber = factoryNumber, Type = type });
        }

        private static int AddGoods(string name, int groupId, bool deleted = false)
        {
            return new GoodsProvider().SaveOrUpdate(new Goods { GoodsName = name, GroupId = groupId, Price = 10m, Tax = TaxType.Vat18, IsDeleted = deleted }).GoodsId;
        }

        private static CheckPosition Position(int goodsId, decimal price, double count, TaxType tax = TaxType.Vat18)
        {
            return new CheckPosition { GoodsId = goodsId, Price = price, Count = count, Tax = tax };
        }

        /// <summary>
        /// The receipt Sum is the sum of the positions' Cost, e.g. 10 x 2 + 5 x 1 = 25 for the
        /// target receipt below.
        /// </summary>
        private static Check AddCheck(string till, int number, DateTime date, CalculationTypeEnum type, params CheckPosition[] positions)
        {
            var check = new Check
            {
                FactoryNumber = till, SessionNumber = 1, CheckNumber = number, CheckDate = date,
                Sum = positions.Sum(x => x.Cost), PayType = PayTypeEnum.Cash, CalculationType = type,
                Tax = TaxSystemType.TaxType1, Positions = positions.ToList()
            };
            new CheckProvider().AddCheck(check);
            return check;
        }

        [Fact]
        public void DeleteChecksByFilterRemovesWhatFindByFilterFinds()
        {
            TestDb.Reset();
            AddTill("1001", CashRegisterType.FiscalRegistrar);
            AddTill("1002", CashRegisterType.FiscalRegistrar);
            int goods = AddGoods("Хлеб", 1);
            // The target is till 1001's sale today; each of the other three receipts differs from
            // it in one respect: return type, other till, or yesterday's date.
            var target = AddCheck("1001", 1, Noon, CalculationTypeEnum.Sale, Position(goods, 10m, 2), Position(goods, 5m, 1));
            AddCheck("1001", 2, Noon, CalculationTypeEnum.ReturnSale, Position(goods, 10m, 1));
            AddCheck("1002", 3, Noon, CalculationTypeEnum.Sale, Position(goods, 10m, 1));
            AddCheck("1001", 4, Noon.AddDays(-1), CalculationTypeEnum.Sale, Position(goods, 10m, 1));

            var filter = Today();
            filter.FactoryNumber = "1001";
            filter.CalculationType = (int)CalculationTypeEnum.Sale;
            var provider = new CheckProvider();

            // Only the target matches till, type and date, and it carries both of its positions.
            Assert.Equal(new[] { target.Id }, provider.FindByFilter(filter).Select(x => x.Id));
            Assert.Equal(2, provider.GetFullCheck(target.Id).Positions.Count);

            provider.DeleteChecksByFilter(filter);

            // The range is widened back to yesterday so that all receipts not deleted show up:
            // numbers 2, 3 and 4.
            var all = Today();
            all.FromDate = all.FromDate.AddDays(-1);
            Assert.Equal(new[] { 2, 3, 4 }, provider.FindByFilter(all).Select(x => x.CheckNumber).OrderBy(x => x));
            // The three remaining receipts have one position each, and the target's two positions
            // are gone with it.
            var positions = new BaseProvider<CheckPosition>().GetAll();
            Assert.Equal(3, positions.Count);
            Assert.DoesNotContain(positions, x => x.CheckId == target.Id);
        }

        [Fact]
        public void FindSaleByFilterAddsUpPerGoodsPriceAndTaxAndFiltersByGroup()
        {
            TestDb.Reset();
            AddTill("1001", CashRegisterType.FiscalRegistrar);
            new GroupProvider().AddGroup("Напитки", 1, null);
            int drinks = new GroupProvider().GetAll().Single(x => x.GroupName == "Напитки").GroupId;
            int bread = AddGoods("Хлеб", 1);
            int juice = AddGoods("Сок", drinks);
            // Bread at 10 with Vat18 appears in both receipts, 2 + 1.5 = 3.5 for a sum of 35. The
            // same bread at 12, or with Vat10, gets its own row, so rows are split by goods, price
            // and tax.
            AddCheck("1001", 1, Noon, CalculationTypeEnum.Sale,
                Position(bread, 10m, 2), Position(bread, 12m, 1), Position(juice, 5m, 3));
            AddCheck("1001", 2, Noon, CalculationTypeEnum.Sale,
                Position(bread, 10m, 1.5), Position(bread, 10m, 1, TaxType.Vat10));

            var filter = new SaleFilter { FromDate = DateTime.Today, ToDate = DateTime.Today.AddDays(1) };
            var rows = ReportFacade.FindSaleByFilter(filter)
                .Select(x => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.00} {2} {3} {4:0.00} {5}", x.GoodsName, x.Price, x.Tax, x.Count, x.Sum, x.GroupName))
                .OrderBy(x => x).ToList();
            // Goods in group 1 show the group name "Группы товаров".
            Assert.Equal(new[]
            {
                "Сок 5.00 Vat18 3 15.00 Напитки",
                "Хлеб 10.00 Vat10 1 10.00 Группы товаров",
                "Хлеб 10.00 Vat18 3.5 35.00 Группы товаров",
                "Хлеб 12.00 Vat18 1 12.00 Группы товаров"
            }, rows);

            // The group filter leaves only the juice in the drinks group.
            filter.GroupId = drinks;
            Assert.Equal(new[] { "Сок" }, ReportFacade.FindSaleByFilter(filter).Select(x => x.GoodsName));

            // The filter line of the export names the goods' VAT rate.
            filter.Tax = (int)TaxType.Vat10;
            Assert.Contains("налог: НДС 10%", filter.ToString());
        }

        [Fact]
        public void FindCashregisterStatisticByFilterCountsReceiptsPerTill()
        {
            TestDb.Reset();
            AddTill("1001", CashRegisterType.FiscalRegistrar);
            AddTill("1002", CashRegisterType.Autonomous);
            int goods = AddGoods("Хлеб", 1);
            AddCheck("1001", 1, Noon, CalculationTypeEnum.Sale, Position(goods, 10m, 3));
            AddCheck("1002", 2, Noon, CalculationTypeEnum.Sale, Position(goods, 7m, 1));
            AddCheck("1001", 3, Noon, CalculationTypeEnum.Sale, Position(goods, 15m, 1));

            // Till 1001 has two receipts, 10 x 3 + 15 x 1 = 45; till 1002 has one for 7. The till
            // type is shown by its Russian name.
            var filter = new CashregisterStatisticFilter { FromDate = DateTime.Today, ToDate = DateTime.Today.AddDays(1) };
            var rows = ReportFacade.FindCashregisterStatisticByFilter(filter)
                .Select(x => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3:0.00}", x.FactoryNumber, x.CashregisterType, x.CheckCount, x.Sum))
                .OrderBy(x => x);
            Assert.Equal(new[] { "1001 Фискальный регистратор 2 45.00", "1002 Автономная ККТ 1 7.00" }, rows);
        }

        [Fact]
        public void FindGoodsRemainsByFilterAppliesSignSkipsDeletedGoodsAndCountsOneStore()
        {
            TestDb.Reset();
            new StoreProvider().AddStore("Второй склад", null);
            int second = new StoreProvider().GetAll().Single(x => !x.IsDefault).StoreId;
            int a = AddGoods("А", 1);
            int b = AddGoods("Б", 1);
            AddGoods("В", 1);
            // The deleted goods has stock 4 but must not appear in any of the rows below.
            int deleted = AddGoods("Удален", 1, true);
            var remains = new RemainsProvider();
            remains.SetCount(a, 1, 5);
            remains.SetCount(a, second, 2);
            remains.SetCount(b, 1, 3);
            remains.SetCount(deleted, 1, 4);

            Func<RemainsFilter, string> names = f => string.Join(",", ReportFacade.FindGoodsRemainsByFilter(f).Select(x => x.GoodsName + x.Count).OrderBy(x => x));

            // With no filter, stock is summed over stores (А 5 + 2 = 7), and goods with no stock
            // row show 0 (В).
            Assert.Equal("А7,Б3,В0", names(new RemainsFilter()));
            // Against a count of "3": eq keeps Б3, lt keeps В0, gt keeps А7, le keeps Б3 and В0,
            // and ge keeps А7 and Б3.
            var expected = new Dictionary<MathSignEnum, string>
            {
                { MathSignEnum.eq, "Б3" }, { MathSignEnum.lt, "В0" }, { MathSignEnum.gt, "А7" },
                { MathSignEnum.le, "Б3,В0" }, { MathSignEnum.ge, "А7,Б3" }
            };
            foreach (var sign in expected)
            {
                Assert.Equal(sign.Value, names(new RemainsFilter { Sign = sign.Key, Count = "3" }));
            }
            // With a store set, only that store counts: А has 2 there, and the others show 0.
            Assert.Equal("А2,Б0,В0", names(new RemainsFilter { StoreId = second }));
        }

        [Fact]
        public void ClearRemainsFromStoreLeavesOtherStores()
        {
            TestDb.Reset();
            new StoreProvider().AddStore("Второй склад", null);
            int second = new StoreProvider().GetAll().Single(x => !x.IsDefault).StoreId;
            int a = AddGoods("А", 1);
            var remains = new RemainsProvider();
            remains.SetCount(a, 1, 5);
            remains.SetCount(a, second, 2);

            // Clearing the second store removes only its 2, so А's total falls to the 5 in store
            // 1.
            remains.ClearRemainsFromStore(second);
            Assert.Equal(5, remains.GetRemains(a));

            // ClearAllRemains leaves no stock rows in any store.
            remains.ClearAllRemains();
            Assert.Empty(remains.GetAll());
        }
    }
}
