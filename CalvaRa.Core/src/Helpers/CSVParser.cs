/*
 * Converts stores, goods groups, goods and remains to and from comma-separated text. The to-CSV
 * methods build one line with string.Format, putting text fields in double quotes and leaving
 * numbers and booleans bare. The from-CSV methods take a field array that has already been split,
 * in the same column order, and rebuild the entity. Any parse failure or missing field becomes a
 * single CalvaRaException with a fixed message, so callers see one error type for malformed import
 * data.
 */
using System.Linq;
using CalvaRa.Core.Model;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Helpers
{
    public static class CSVParser
    {
        #region to csv
        public static string StoreToCSV(Store store)
        {
            return string.Format("{0},\"{1}\",\"{2}\",{3}", store.StoreId, store.StoreName, store.Description, store.IsDefault);
        }

        public static string GroupToCSV(Group group)
        {
            // ParentGroup is a nullable int, so a root group writes an empty second column, and
            // CSVToGroup reads an empty column back as null.
            return string.Format("{0},{1},\"{2}\",\"{3}\"", group.GroupId, group.ParentGroup, group.GroupName, group.Description);
        }

        public static string GoodsToCSV(Goods goods)
        {
            // Tax is written as its integer value, which matches the (TaxType) cast on import.
            // Price goes out through ToString and comes back through DecimalParser. IsDeleted is
            // written as True or False, which bool.Parse accepts.
            return string.Format("{0},{1},\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\",{8},\"{9}\",\"{10}\",{11}",
                goods.GoodsId, goods.GroupId, goods.Code, goods.Barcode, goods.Vendorcode,
                goods.GoodsName, goods.Description, goods.Price.ToString(), (int)goods.Tax, goods.Unit, goods.AlcoholCode, goods.IsDeleted);
        }

        public static string RemainsToCSV(Remains remains)
        {
            // Count goes out quoted through ToString and is read back by CSVToRemains through
            // DecimalParser.
            return string.Format("{0},{1},\"{2}\"", remains.GoodsId, remains.StoreId, remains.Count.ToString());
        }
        #endregion

        #region from csv
        public static Store CSVToStore(string[] fields)
        {
            try
            {
                return new Store()
                {
                    StoreId = int.Parse(fields[0]),
                    StoreName = fields[1],
                    Description = fields[2],
                    IsDefault = bool.Parse(fields[3])
                };
            }
            catch
            {
                // The bare catch turns FormatException, IndexOutOfRangeException and any other
                // failure into this message, and the original exception is not kept.
                throw new CalvaRaException("Неверный формат содержимого импортируемого файла!");
            }
        }

        public static Group CSVToGroup(string[] fields)
        {
            try
            {
                return new Group()
                {
                    GroupId = int.Parse(fields[0]),
                    ParentGroup = string.IsNullOrEmpty(fields[1]) ? (int?)null : int.Parse(fields[1]),
                    GroupName = fields[2],
                    Description = fields[3],
                };
            }
            catch
            {
                throw new CalvaRaException("Неверный формат содержимого импортируемого файла!");
            }
        }

        public static Goods CSVToGoods(string[] fields)
        {
            try
            {
                // Fields 0, 1 and 8 must be integers. Field 11 must be a boolean literal such as
                // True or False.
                return new Goods()
                {
                    GoodsId = int.Parse(fields[0]),
                    GroupId = int.Parse(fields[1]),
                    Code = fields[2],
                    Barcode = fields[3],
                    Vendorcode = fields[4],
                    GoodsName = fields[5],
                    Description = fields[6],
                    Price = DecimalParser.Parse(fields[7]),
                    Tax = (TaxType)int.Parse(fields[8]),
                    Unit = fields[9],
                    AlcoholCode = fields[10],
                    IsDeleted = bool.Parse(fields[11])
                };
            }
            catch
            {
                throw new CalvaRaException("Неверный формат содержимого импортируемого файла!");
            }
        }

        public static Remains CSVToRemains(string[] fields)
        {
            try
            {
                // Count is parsed as decimal and then narrowed to the double the model uses.
                return new Remains()
                {
                    GoodsId = int.Parse(fields[0]),
                    StoreId = int.Parse(fields[1]),
                    Count = (double)DecimalParser.Parse(fields[2])

                };
            }
            catch
            {
                throw new CalvaRaException("Неверный формат содержимого импортируемого файла!");
            }
        }
        #endregion
    }
}
