/*
 * Exercises the rules the handbook providers enforce for goods, groups, stores, tills and stock
 * rows, each against a freshly reset test database. Refusals are checked by CalvaRaException and
 * their exact Russian message, and each refusal is followed by a check that the stored data did
 * not change. The tests rely on the starting rows Reset leaves: group 1, which new goods and
 * groups hang under, and store 1, which starts as the default.
 */
using System.Linq;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using Xunit;

namespace CalvaRa.Tests
{
    /// <summary>
    /// The rules the handbook windows rest on, through the providers they call.
    /// </summary>
    public class HandbookRulesTests
    {
        /// <summary>
        /// Everything but the four identifying fields is fixed; barcode and vendor code may be
        /// null, as AddGoods passes them.
        /// </summary>
        private static Goods NewGoods(string name, string code, string barcode, string vendorcode)
        {
            return new Goods { GroupId = 1, GoodsName = name, Code = code, Barcode = barcode, Vendorcode = vendorcode, Price = 10m, Tax = TaxType.Vat18, Unit = "шт" };
        }

        private static int AddGoods(string code)
        {
            // The returned id is the GoodsId that SaveOrUpdate set on the saved goods.
            return new GoodsProvider().SaveOrUpdate(NewGoods("Товар " + code, code, null, null)).GoodsId;
        }

        [Fact]
        public void GoodsListShowsStockAndMarkAsDeletedHidesGoods()
        {
            TestDb.Reset();
            int id = AddGoods("1");
            new RemainsProvider().AddCount(id, 1, 4);

            // GetGoods carries the stock count, here the 4 added to store 1.
            Assert.Equal(4, new GoodsProvider().GetGoods().Single(x => x.GoodsId == id).Count);

            new GoodsProvider().MarkAsDeleted(id);

            Assert.DoesNotContain(new GoodsProvider().GetGoods(), x => x.GoodsId == id);
        }

        [Fact]
        public void GoodsWithTakenCodeBarcodeOrVendorCodeOrBadNameIsRefused()
        {
            TestDb.Reset();
            var provider = new GoodsProvider();
            // The first item takes code "1", barcode 4600000000001 and vendor code "A1"; each
            // refused item below clashes with it in exactly one field.
            provider.SaveOrUpdate(NewGoods("Хлеб", "1", "4600000000001", "A1"));
            int before = provider.GetAll().Count;

            Assert.Equal("Товар с таким кодом уже существует!",
                Assert.Throws<CalvaRaException>(() => provider.SaveOrUpdate(NewGoods("Батон", "1", "4600000000002", "A2"))).Message);
            Assert.Equal("Товар с таким штрих-кодом уже существует!",
                Assert.Throws<CalvaRaException>(() => provider.SaveOrUpdate(NewGoods("Батон", "2", "4600000000001", "A2"))).Message);
            Assert.Equal("Товар с таким артикулом уже существует!",
                Assert.Throws<CalvaRaException>(() => provider.SaveOrUpdate(NewGoods("Батон", "2", "4600000000002", "A1"))).Message);
            // Code, barcode and vendor code are all free here, so the refusal comes from the name
            // alone, which holds quotes and a comma.
            Assert.Equal("Название товара содержит недопустимую последовательность символов!",
                Assert.Throws<CalvaRaException>(() => provider.SaveOrUpdate(NewGoods("Батон \"Нарезной\", 1 шт", "2", null, null))).Message);

            // None of the refused saves left a row behind.
            Assert.Equal(before, provider.GetAll().Count);
        }

        [Fact]
        public void GroupMovesUnderAnotherBranchButNotUnderItsOwnDescendant()
        {
            TestDb.Reset();
            var provider = new GroupProvider();
            provider.AddGroup("Напитки", 1, null);
            provider.AddGroup("Хлеб", 1, null);
            int drinks = provider.GetAll().Single(x => x.GroupName == "Напитки").GroupId;
            int bread = provider.GetAll().Single(x => x.GroupName == "Хлеб").GroupId;
            provider.AddGroup("Соки", drinks, null);
            int juices = provider.GetAll().Single(x => x.GroupName == "Соки").GroupId;

            // Moving a group under its own child, or under itself, must be refused, and the parent
            // must stay 1.
            Assert.Equal("Попытка нарушения структуры дерева!",
                Assert.Throws<CalvaRaException>(() => provider.ChangeParent(drinks, juices)).Message);
            Assert.Equal("Попытка нарушения структуры дерева!",
                Assert.Throws<CalvaRaException>(() => provider.ChangeParent(drinks, drinks)).Message);
            Assert.Equal(1, provider.GetById(drinks).ParentGroup);

            // A move to another branch is allowed.
            provider.ChangeParent(drinks, bread);

            Assert.Equal(bread, provider.GetById(drinks).ParentGroup);
            // Juices lies two levels under bread (juices, drinks, bread), so IsChild must follow
            // the chain past the direct parent.
            Assert.True(provider.IsChild(juices, bread));
        }

        [Fact]
        public void MarkAsDefaultLeavesExactlyOneDefaultStore()
        {
            TestDb.Reset();
            var provider = new StoreProvider();
            provider.AddStore("Зал", null);
            int hall = provider.GetAll().Single(x => x.StoreName == "Зал").StoreId;
            // Store 1 starts as the default; clearing it leaves no default before MarkAsDefault
            // runs.
            Store main = provider.GetById(1);
            main.IsDefault = false;
            provider.SaveOrUpdate(main);

            provider.MarkAsDefault(hall);
            Assert.Equal(new[] { hall }, provider.GetAll().Where(x => x.IsDefault).Select(x => x.StoreId));

            // Marking the store that is already default again must still leave exactly that one
            // store as default.
            provider.MarkAsDefault(hall);
            Assert.Equal(new[] { hall }, provider.GetAll().Where(x => x.IsDefault).Select(x => x.StoreId));
        }

        [Fact]
        public void CashRegisterIsSavedAgainUnderItsOwnNumberButNoOtherTakesIt()
        {
            TestDb.Reset();
            var provider = new CashRegisterProvider();
            CashRegister till = provider.SaveOrUpdate(new CashRegister { Type = CashRegisterType.FiscalRegistrar, FactoryNumber = "0001" });

            till.Type = CashRegisterType.Autonomous;
            // Saving the same till again under its own number is an update, not a clash.
            provider.SaveOrUpdate(till);

            // A new till object with the taken number "0001" is refused, and the single stored
            // till keeps the Autonomous type.
            Assert.Equal("ККТ с таким заводским номером уже существует!",
                Assert.Throws<CalvaRaException>(() => provider.SaveOrUpdate(new CashRegister { Type = CashRegisterType.FiscalRegistrar, FactoryNumber = "0001" })).Message);
            Assert.Equal(CashRegisterType.Autonomous, Assert.Single(provider.GetAll()).Type);
        }

        [Fact]
        public void SetCountAndAddCountToZeroRemoveTheRow()
        {
            TestDb.Reset();
            int id = AddGoods("1");
            var provider = new RemainsProvider();

            // Stock that reaches zero, by adding -5 to 5 or by setting 0, leaves no row at all
            // rather than a row with count 0.
            provider.SetCount(id, 1, 5);
            provider.AddCount(id, 1, -5);
            Assert.Empty(provider.FindRemainsByGoodsId(id));

            provider.AddCount(id, 1, 3);
            provider.SetCount(id, 1, 0);
            Assert.Empty(provider.FindRemainsByGoodsId(id));
        }

        [Fact]
        public void BarterRefusesShortageAndWholeMoveDeletesSourceRow()
        {
            TestDb.Reset();
            int id = AddGoods("1");
            new StoreProvider().AddStore("Зал", null);
            var provider = new RemainsProvider();
            provider.SetCount(id, 1, 3);

            // Moving 4 out of 3 is refused, and the source keeps 3 while the target store gets no
            // row.
            Assert.Equal("На складе отсутствует указанный товар в необходимом количестве",
                Assert.Throws<CalvaRaException>(() => provider.Barter(id, 1, 2, 4)).Message);
            Assert.Equal(3, provider.GetRemains(id, 1));
            Assert.Empty(provider.FindRemainsByGoodsIdAndStore(id, 2));

            // Moving the whole 3 deletes the source row and puts 3 in store 2, the store added
            // above.
            provider.Barter(id, 1, 2, 3);

            Assert.Empty(provider.FindRemainsByGoodsIdAndStore(id, 1));
            Assert.Equal(3, provider.GetRemains(id, 2));
        }
    }
}
