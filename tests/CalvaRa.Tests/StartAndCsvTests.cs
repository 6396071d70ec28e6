/*
 * Checks the program's first-start database, a CSV export/import round trip, the tab-separated
 * store and group export, and settings serialization. Most tests call TestDb.Reset first, so each
 * starts from a newly laid database with its standard rows. The round trip writes every table to
 * text with CSVParser's to-CSV functions, lays the database again, reads the text back through
 * TextFieldParser, imports it, and compares the new export with the old. All tests share one
 * database file and fixed temp paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using CalvaRa.Helper.Files;
using CalvaRa.Helper.Settings;
using Microsoft.VisualBasic.FileIO;
using Xunit;

namespace CalvaRa.Tests
{
    public class StartAndCsvTests
    {
        [Fact]
        public void FirstStartCreatesDatabaseWithAlcoholTypes()
        {
            DirectoriesAndFilesChecker.CheckAndCreateDirectories();
            // Deleting the database file puts the program back to its first start, so CheckDBase
            // can be seen to fail before Reset and succeed after it.
            if (File.Exists(Paths.DBase))
            {
                File.Delete(Paths.DBase);
            }
            Assert.False(DBaseUtility.CheckDBase());

            TestDb.Reset();

            Assert.True(DBaseUtility.CheckDBase());
            // Reset also loads the alcohol types from Paths.AlcoholTypes, so one known row is
            // expected to be present.
            Assert.Contains(new BaseProvider<AlcoholType>().GetAll(), x => x.Code == "200" && x.TypeName == "Водка");
        }

        /// <summary>
        /// Reads a file the way MainWindow's import handlers do.
        /// </summary>
        private static List<T> ReadCsv<T>(string text, System.Func<string[], T> parse)
        {
            // Every call writes to the same temp path and overwrites the previous file.
            var path = TestDb.TempFile("import.csv");
            File.WriteAllText(path, text, Encoding.UTF8);
            var result = new List<T>();
            using (var parser = new TextFieldParser(path))
            {
                parser.TextFieldType = FieldType.Delimited;
                // TextFieldParser keeps a quoted field with a comma inside as one field, which the
                // group description "Красное, белое" relies on.
                parser.SetDelimiters(",");
                while (!parser.EndOfData)
                {
                    // An exception thrown by parse leaves ReadCsv at once, and the using block
                    // still disposes the parser; the format-error check at the end depends on
                    // this.
                    result.Add(parse(parser.ReadFields()));
                }
            }
            return result;
        }

        private static string Csv<T>(IEnumerable<T> items, System.Func<T, string> toCsv)
        {
            var builder = new StringBuilder();
            foreach (var item in items)
            {
                // AppendLine ends every row, the last included, with a newline, and both sides of
                // each comparison are built this same way.
                builder.AppendLine(toCsv(item));
            }
            return builder.ToString();
        }

        [Fact]
        public void CsvExportThenImportGivesBackTheSameRows()
        {
            TestDb.Reset();
            new StoreProvider().AddStore("Зал", "Торговый зал");
            new GroupProvider().AddGroup("Вино", 1, "Красное, белое");
            // GroupId 2 expects the group added just above to get id 2, as "Напитки" does in the
            // export test.
            new GoodsProvider().SaveOrUpdate(new Goods { GroupId = 2, Code = "7", Barcode = "4600000000007", Vendorcode = "V7", GoodsName = "Вино столовое", Price = 350.5m, Tax = TaxType.Vat18, Unit = "шт", AlcoholCode = "0123" });
            int goodsId = new GoodsProvider().GetAll().Single(x => x.Code == "7").GoodsId;
            // Store 2 is expected to be the hall added above, since Reset's main store has id 1.
            new RemainsProvider().SetCount(goodsId, 2, 12.5);

            var stores = Csv(new StoreProvider().GetAll(), CSVParser.StoreToCSV);
            var groups = Csv(new GroupProvider().GetAll(), CSVParser.GroupToCSV);
            var goods = Csv(new GoodsProvider().GetAll(), CSVParser.GoodsToCSV);
            var remains = Csv(new RemainsProvider().GetAll(), CSVParser.RemainsToCSV);

            TestDb.Reset();
            ImportFacade.ImportStores(ReadCsv(stores, CSVParser.CSVToStore));
            ImportFacade.ImportGroups(ReadCsv(groups, CSVParser.CSVToGroup));
            ImportFacade.ImportGoods(ReadCsv(goods, CSVParser.CSVToGoods));
            ImportFacade.ImportRemains(ReadCsv(remains, CSVParser.CSVToRemains));

            // The comparison is on whole text, so ids, row order and field formatting must all
            // come back unchanged.
            Assert.Equal(stores, Csv(new StoreProvider().GetAll(), CSVParser.StoreToCSV));
            Assert.Equal(groups, Csv(new GroupProvider().GetAll(), CSVParser.GroupToCSV));
            Assert.Equal(goods, Csv(new GoodsProvider().GetAll(), CSVParser.GoodsToCSV));
            Assert.Equal(remains, Csv(new RemainsProvider().GetAll(), CSVParser.RemainsToCSV));
            // The old goodsId and store id still find the count, so the import is expected to keep
            // the original ids.
            Assert.Equal(12.5, new RemainsProvider().GetRemains(goodsId, 2));

            // A store row whose last field is "да" is expected to be refused with this exact
            // message.
            var error = Assert.Throws<CalvaRaException>(() => ReadCsv("1,\"Склад\",\"\",да\n", CSVParser.CSVToStore));
            Assert.Equal("Неверный формат содержимого импортируемого файла!", error.Message);
        }

        [Fact]
        public void ExportThroughExcelWritesHeaderAndRows()
        {
            TestDb.Reset();
            var path = TestDb.TempFile("stores.xls");

            ExportFacade.ExportStores(new StoreProvider().GetAll().ToList(), path);

            var lines = File.ReadAllLines(path);
            Assert.Equal("Справочник складов", lines[0]);
            // Row 2 is the header and row 3 the first data row.
            Assert.Equal("ID\tНазвание склада\tОписание\tОсновной склад", lines[2]);
            Assert.StartsWith("1\tОсновной склад\t", lines[3]);

            // A group whose parent is not among the exported ones shows the parent's id.
            new GroupProvider().AddGroup("Напитки", 1, null);
            ExportFacade.ExportGroups(new GroupProvider().GetAll().Where(x => x.GroupId != 1).ToList(), path);
            // The null description is exported as an empty field, and the last field is the parent
            // id 1.
            Assert.Equal("2\tНапитки\t\t1", File.ReadAllLines(path)[3]);
        }

        [Fact]
        public void SettingsAreSavedAndLoadedBySerializer()
        {
            DirectoriesAndFilesChecker.CheckAndCreateDirectories();
            Serializer<TCPServerSettings>.Instance = new TCPServerSettings { IP = "127.0.0.1", Port = 7788 };
            Serializer<TCPServerSettings>.Serialize();
            // Clearing Instance makes the asserts below read the values loaded from the file, not
            // the object that was saved.
            Serializer<TCPServerSettings>.Instance = null;

            Serializer<TCPServerSettings>.Deserialize();

            Assert.Equal("127.0.0.1", Serializer<TCPServerSettings>.Instance.IP);
            Assert.Equal(7788, Serializer<TCPServerSettings>.Instance.Port);
        }
    }
}
