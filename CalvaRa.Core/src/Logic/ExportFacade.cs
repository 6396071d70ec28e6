/*
 * Writes lists of stores, product groups, goods, receipts, sales, per-register statistics and
 * goods remains to Excel files by driving Excel through COM interop. Every public method runs the
 * same self-contained sequence: start an Excel application, add a workbook, fill its first
 * worksheet cell by cell, save to the given path, close, quit, and release the COM references
 * through ExcelHelper.ReleaseObject. The methods share no fields or state, so each call stands
 * alone and callers may invoke them in any order. BorderAround is the one shared helper, applied
 * to every header and data cell, and fractional numbers are written as strings with any comma
 * swapped for a dot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaRa.Core.Model;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Model.ViewModel;
using CalvaRa.Helper.Excel;
using Microsoft.Office.Interop.Excel;

namespace CalvaRa.Core.Logic
{
    /// <summary>
    /// Each export starts its own hidden Excel instance and builds one sheet. The sheet has a title
    /// in row 1 and the export time in row 2. A filter line follows in row 3 where a filter is
    /// given. Then come a bordered header row and one bordered row per record. The file is saved,
    /// Excel is told to quit, and the COM objects are released.
    /// </summary>
    public static class ExportFacade
    {
        /// <summary>
        /// Сохраняет список складов в указанный файл в формате Excel
        /// </summary>
        /// <param name="stores"></param>
        /// <param name="fileName"></param>
        public static void ExportStores(List<Store> stores, string fileName)
        {
            Workbook wB = null;
            Application exApp = null;
            Worksheet wS = null;

            // A new Excel process is started for every call and kept hidden, so the export runs
            // without showing a window and never reuses an instance from an earlier export.
            exApp = new Application();
            exApp.Visible = false;
            wB = exApp.Workbooks.Add();

            // The Worksheets collection is held in its own variable so it can be passed to
            // ReleaseObject at the end along with the sheet, workbook and application.
            Sheets excelsheets = exApp.Worksheets;
            // The Sheets collection is 1-based, so index 1 is the first sheet of the new workbook,
            // and every write below goes to it.
            wS = (Worksheet) wB.Sheets[1];

            // Only columns 2 to 4 are widened; column 1 with the ID keeps Excel's default width.
            wS.Columns[2].ColumnWidth = 30;
            wS.Columns[3].ColumnWidth = 30;
            wS.Columns[4].ColumnWidth = 30;

            wS.Cells[1, 1].Value = "Справочник складов";
            // DateTime.Now gives local time, formatted as two-digit day and month, four-digit
            // year, then 24-hour hours and minutes.
            wS.Cells[2, 1].Value = String.Format("Дата экспорта: {0:dd.MM.yyyy HH:mm}", DateTime.Now);

            // With no filter line, the header sits in row 3 and data begins in row 4.
            wS.Cells[3, 1].Value = "ID";
            wS.Cells[3, 2].Value = "Название склада";
            wS.Cells[3, 3].Value = "Описание";
            wS.Cells[3, 4].Value = "Основной склад";

            // Each header cell is bordered on its own, so every cell gets a full box rather than
            // one outline around the row.
            for (int i = 1; i <= 4; i++)
                BorderAround((Range) wS.Cells[3, i]);

            // row is the next free row. For three stores, data lands in rows 4, 5 and 6 and row
            // ends at 7. An empty list leaves only the title, date and bordered header, and the
            // file is still saved.
            int row = 4;

            foreach (Store st in stores)
            {
                // The ID goes through ToString, so the cell receives text rather than a number.
                wS.Cells[row, 1].Value = st.StoreId.ToString();
                wS.Cells[row, 2].Value = st.StoreName;
                wS.Cells[row, 3].Value = st.Description;
                // The boolean flag is written as a Russian yes or no word instead of True or
                // False.
                wS.Cells[row, 4].Value = st.IsDefault ? "да" : "нет";
                for (int i = 1; i <= 4; i++)
                    BorderAround((Range) wS.Cells[row, i]);
                row++;
            }

            // Only the path and the xlNoChange access mode are given; each Type.Missing stands for
            // an omitted optional COM argument, so Excel uses its own default for that parameter.
            wB.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing
            );

            // The workbook is closed before Quit; its content was already written to disk by
            // SaveAs.
            wB.Close(Type.Missing, Type.Missing, Type.Missing);
            // Excel is told to quit, so the hidden instance does not outlive the export.
            exApp.Quit();
            // References are released only after Quit, starting with the sheets collection and the
            // sheet and ending with the application object.
            ExcelHelper.ReleaseObject(excelsheets);
            ExcelHelper.ReleaseObject(wS);
            ExcelHelper.ReleaseObject(wB);
            ExcelHelper.ReleaseObject(exApp);
        }

        /// <summary>
        /// Сохраняет список групп в указанный файл в формате Excel
        /// </summary>
        /// <param name="groups"></param>
        /// <param name="fileName"></param>
        public static void ExportGroups(List<Group> groups, string fileName)
        {
            Workbook wB = null;
            Application exApp = null;
            Worksheet wS = null;

            exApp = new Application();
            exApp.Visible = false;
            wB = exApp.Workbooks.Add();

            Sheets excelsheets = exApp.Worksheets;
            wS = (Worksheet) wB.Sheets[1];

            // Same layout as the stores export, with column 4 holding the parent group.
            wS.Columns[2].ColumnWidth = 30;
            wS.Columns[3].ColumnWidth = 30;
            wS.Columns[4].ColumnWidth = 30;

            wS.Cells[1, 1].Value = "Справочник групп товаров";
            wS.Cells[2, 1].Value = String.Format("Дата экспорта: {0:dd.MM.yyyy HH:mm}", DateTime.Now);

            wS.Cells[3, 1].Value = "ID";
            wS.Cells[3, 2].Value = "Название группы";
            wS.Cells[3, 3].Value = "Описание";
            wS.Cells[3, 4].Value = "Родительская группа";

            for (int i = 1; i <= 4; i++)
                BorderAround((Range) wS.Cells[3, i]);

            int row = 4;

            foreach (Group gr in groups)
            {
                wS.Cells[row, 1].Value = gr.GroupId.ToString();
                wS.Cells[row, 2].Value = gr.GroupName;
                // The parent lookup on the next code line uses the whole groups list, not just the
                // rows already written, so a parent listed after its child is still found by name.
                wS.Cells[row, 3].Value = gr.Description;
                // The parent's name is looked up only among the groups passed in; a parent that is
                // not in the same list is written as its id.
                wS.Cells[row, 4].Value = gr.ParentGroup.HasValue ? groups.Where(x => x.GroupId == gr.ParentGroup.Value).Select(x => x.GroupName).DefaultIfEmpty(gr.ParentGroup.Value.ToString()).First() : "-";

                // Worked case for the parent column: with ParentGroup 7 and a group with GroupId 7
                // in the list, its name is written; with no such group the text 7 is written; with
                // no parent a dash is written. The lookup scans the whole list for each row.
                for (int i = 1; i <= 4; i++)
                    BorderAround((Range) wS.Cells[row, i]);
                row++;
            }

            wB.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing
            );

            wB.Close(Type.Missing, Type.Missing, Type.Missing);
            exApp.Quit();
            ExcelHelper.ReleaseObject(excelsheets);
            ExcelHelper.ReleaseObject(wS);
            ExcelHelper.ReleaseObject(wB);
            ExcelHelper.ReleaseObject(exApp);
        }

        /// <summary>
        /// Сохраняет список товаров в указанный файл в формате Excel
        /// </summary>
        /// <param name="goods"></param>
        /// <param name="fileName"></param>
        public static void ExportGoods(List<Goods> goods, string fileName)
        {
            Workbook wB = null;
            Application exApp = null;
            Worksheet wS = null;

            exApp = new Application();
            exApp.Visible = false;
            wB = exApp.Workbooks.Add();

            Sheets excelsheets = exApp.Worksheets;
            wS = (Worksheet) wB.Sheets[1];

            // Column 1 and columns 7 and 8 keep the default width.
            wS.Columns[2].ColumnWidth = 30;
            wS.Columns[3].ColumnWidth = 10;
            wS.Columns[4].ColumnWidth = 15;
            wS.Columns[5].ColumnWidth = 15;
            wS.Columns[6].ColumnWidth = 15;

            wS.Cells[1, 1].Value = "Справочник товаров";
            wS.Cells[2, 1].Value = String.Format("Дата экспорта: {0:dd.MM.yyyy HH:mm}", DateTime.Now);

            wS.Cells[3, 1].Value = "ID";
            wS.Cells[3, 2].Value = "Название товара";
            wS.Cells[3, 3].Value = "Цена";
            wS.Cells[3, 4].Value = "Код товара";
            wS.Cells[3, 5].Value = "Штрих-код";
            wS.Cells[3, 6].Value = "Артикул";
            wS.Cells[3, 7].Value = "Налог";
            wS.Cells[3, 8].Value = "Остаток";

            // There are eight header columns here, so this border loop and the one per data row
            // run to 8.
            for (int i = 1; i <= 8; i++)
                BorderAround((Range) wS.Cells[3, i]);

            int row = 4;

            foreach (Goods gd in goods)
            {
                wS.Cells[row, 1].Value = gd.GoodsId.ToString();
                wS.Cells[row, 2].Value = gd.GoodsName;
                // ToString uses the current culture. Where that culture writes a decimal comma, a
                // price shown as 12,5 becomes 12.5 before it reaches the cell. The value is stored
                // as a string, not a number.
                wS.Cells[row, 3].Value = gd.Price.ToString().Replace(",", ".");
                wS.Cells[row, 4].Value = gd.Code;
                wS.Cells[row, 5].Value = gd.Barcode;
                wS.Cells[row, 6].Value = gd.Vendorcode;
                wS.Cells[row, 7].Value = gd.TaxName;
                // Count gets the same comma-to-dot replacement as Price.
                wS.Cells[row, 8].Value = gd.Count.ToString().Replace(",", ".");

                for (int i = 1; i <= 8; i++)
                    BorderAround((Range) wS.Cells[row, i]);
                row++;
            }

            wB.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing
            );

            wB.Close(Type.Missing, Type.Missing, Type.Missing);
            exApp.Quit();
            ExcelHelper.ReleaseObject(excelsheets);
            ExcelHelper.ReleaseObject(wS);
            ExcelHelper.ReleaseObject(wB);
            ExcelHelper.ReleaseObject(exApp);
        }

        /// <summary>
        /// Сохраняет список кассовых чеков в указанный файл в формате Excel
        /// </summary>
        /// <param name="checks"></param>
        /// <param name="filter"></param>
        /// <param name="fileName"></param>
        public static void ExportChecks(List<Check> checks, CheckFilter filter, string fileName)
        {
            Workbook wB = null;
            Application exApp = null;
            Worksheet wS = null;

            exApp = new Application();
            exApp.Visible = false;
            wB = exApp.Workbooks.Add();

            Sheets excelsheets = exApp.Worksheets;
            wS = (Worksheet) wB.Sheets[1];

            // Columns 3 and 4, holding shift and receipt numbers, keep the default width.
            wS.Columns[1].ColumnWidth = 20;
            wS.Columns[2].ColumnWidth = 15;
            wS.Columns[5].ColumnWidth = 15;
            wS.Columns[6].ColumnWidth = 15;
            wS.Columns[7].ColumnWidth = 20;
            wS.Columns[8].ColumnWidth = 20;

            wS.Cells[1, 1].Value = "Кассовые чеки";
            wS.Cells[2, 1].Value = string.Format("Дата экспорта: {0:dd.MM.yyyy HH:mm}", DateTime.Now);
            // The filter's own ToString supplies the text after the label. This extra row pushes
            // the header down to row 4.
            wS.Cells[3, 1].Value = string.Format("Фильтр: {0}", filter.ToString());

            wS.Cells[4, 1].Value = "Номер ККТ";
            wS.Cells[4, 2].Value = "Дата";
            wS.Cells[4, 3].Value = "Смена";
            wS.Cells[4, 4].Value = "Чек";
            wS.Cells[4, 5].Value = "Сумма";
            wS.Cells[4, 6].Value = "Тип";
            wS.Cells[4, 7].Value = "Оплата";
            wS.Cells[4, 8].Value = "СНО";

            for (int i = 1; i <= 8; i++)
                BorderAround((Range) wS.Cells[4, i]);

            // Data starts at row 5 because row 4 holds the header.
            int row = 5;

            foreach (Check ch in checks)
            {
                wS.Cells[row, 1].Value = ch.FactoryNumber;
                // The receipt date uses the same day, month, year, hours and minutes pattern as
                // the export stamp in row 2.
                wS.Cells[row, 2].Value = string.Format("{0:dd.MM.yyyy HH:mm}", ch.CheckDate);
                wS.Cells[row, 3].Value = ch.SessionNumber.ToString();
                wS.Cells[row, 4].Value = ch.CheckNumber.ToString();
                // Sum gets the same comma-to-dot replacement as the other fractional columns.
                wS.Cells[row, 5].Value = ch.Sum.ToString().Replace(",", ".");
                wS.Cells[row, 6].Value = ch.CalculationTypeString;
                wS.Cells[row, 7].Value = ch.PayTypeString;
                wS.Cells[row, 8].Value = ch.TaxSystemString;

                for (int i = 1; i <= 8; i++)
                    BorderAround((Range) wS.Cells[row, i]);
                row++;
            }

            wB.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing
            );

            wB.Close(Type.Missing, Type.Missing, Type.Missing);
            exApp.Quit();
            ExcelHelper.ReleaseObject(excelsheets);
            ExcelHelper.ReleaseObject(wS);
            ExcelHelper.ReleaseObject(wB);
            ExcelHelper.ReleaseObject(exApp);
        }

        /// <summary>
        /// Сохраняет список продаж в указанный файл в формате Excel
        /// </summary>
        /// <param name="sales"></param>
        /// <param name="filter"></param>
        /// <param name="fileName"></param>
        public static void ExportSales(List<Sale> sales, SaleFilter filter, string fileName)
        {
            Workbook wB = null;
            Application exApp = null;
            Worksheet wS = null;

            exApp = new Application();
            exApp.Visible = false;
            wB = exApp.Workbooks.Add();

            Sheets excelsheets = exApp.Worksheets;
            wS = (Worksheet) wB.Sheets[1];

            // All six columns are first set to 15, then columns 1 and 2 are widened to 25.
            // Swapping these steps would leave the first two at 15.
            for (int i = 1; i <= 6; i++)
                wS.Columns[i].ColumnWidth = 15;
            wS.Columns[1].ColumnWidth = 25;
            wS.Columns[2].ColumnWidth = 25;

            wS.Cells[1, 1].Value = "Продажи товаров";
            wS.Cells[2, 1].Value = String.Format("Дата экспорта: {0:dd.MM.yyyy HH:mm}", DateTime.Now);
            // As in the receipts export, the filter row shifts the header to row 4 and data to row
            // 5.
            wS.Cells[3, 1].Value = string.Format("Фильтр: {0}", filter.ToString());

            wS.Cells[4, 1].Value = "Группа";
            wS.Cells[4, 2].Value = "Наименовение";
            wS.Cells[4, 3].Value = "Цена";
            wS.Cells[4, 4].Value = "Налог";
            wS.Cells[4, 5].Value = "Продаж";
            wS.Cells[4, 6].Value = "На сумму";

            for (int i = 1; i <= 6; i++)
                BorderAround((Range) wS.Cells[4, i]);

            int row = 5;

            foreach (var sale in sales)
            {
                wS.Cells[row, 1].Value = sale.GroupName;
                wS.Cells[row, 2].Value = sale.GoodsName;
                // Price, count and sum all pass through the comma-to-dot replacement, so a count
                // with a fractional part such as 1,5 is written as 1.5.
                wS.Cells[row, 3].Value = sale.Price.ToString().Replace(",", ".");
                wS.Cells[row, 4].Value = sale.TaxString;
                wS.Cells[row, 5].Value = sale.Count.ToString().Replace(",", ".");
                wS.Cells[row, 6].Value = sale.Sum.ToString().Replace(",", ".");

                for (int i = 1; i <= 6; i++)
                    BorderAround((Range) wS.Cells[row, i]);
                row++;
            }

            wB.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing
            );

            wB.Close(Type.Missing, Type.Missing, Type.Missing);
            exApp.Quit();
            ExcelHelper.ReleaseObject(excelsheets);
            ExcelHelper.ReleaseObject(wS);
            ExcelHelper.ReleaseObject(wB);
            ExcelHelper.ReleaseObject(exApp);
        }

        /// <summary>
        /// Сохраняет статистику по кассовым аппаратам в указанный файл в формате Excel
        /// </summary>
        /// <param name="statistics"></param>
        /// <param name="filter"></param>
        /// <param name="fileName"></param>
        public static void ExportStatistics(List<CashregisterStatistic> statistics,
            CashregisterStatisticFilter filter, string fileName)
        {
            Workbook wB = null;
            Application exApp = null;
            Worksheet wS = null;

            exApp = new Application();
            exApp.Visible = false;
            wB = exApp.Workbooks.Add();

            Sheets excelsheets = exApp.Worksheets;
            wS = (Worksheet) wB.Sheets[1];

            // Four columns are sized here to match the four headers below.
            wS.Columns[1].ColumnWidth = 25;
            wS.Columns[2].ColumnWidth = 25;
            wS.Columns[3].ColumnWidth = 15;
            wS.Columns[4].ColumnWidth = 15;

            wS.Cells[1, 1].Value = "Статистика по ККТ";
            wS.Cells[2, 1].Value = string.Format("Дата экспорта: {0:dd.MM.yyyy HH:mm}", DateTime.Now);
            // The filter row again moves the header to row 4 and data to row 5.
            wS.Cells[3, 1].Value = string.Format("Фильтр: {0}", filter.ToString());

            wS.Cells[4, 1].Value = "Номер ККТ";
            wS.Cells[4, 2].Value = "Модель ККТ";
            wS.Cells[4, 3].Value = "Чеков";
            wS.Cells[4, 4].Value = "На сумму";

            for (int i = 1; i <= 4; i++)
                BorderAround((Range) wS.Cells[4, i]);

            int row = 5;

            foreach (var stats in statistics)
            {
                wS.Cells[row, 1].Value = stats.FactoryNumber;
                wS.Cells[row, 2].Value = stats.CashregisterType;
                // CheckCount is assigned as it is, without ToString, unlike the other numeric
                // cells, so Excel receives the value in its own type.
                wS.Cells[row, 3].Value = stats.CheckCount;
                // Sum is converted to a string with the comma swapped for a dot.
                wS.Cells[row, 4].Value = stats.Sum.ToString().Replace(",", ".");

                for (int i = 1; i <= 4; i++)
                    BorderAround((Range) wS.Cells[row, i]);
                row++;
            }

            wB.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing
            );

            wB.Close(Type.Missing, Type.Missing, Type.Missing);
            exApp.Quit();
            ExcelHelper.ReleaseObject(excelsheets);
            ExcelHelper.ReleaseObject(wS);
            ExcelHelper.ReleaseObject(wB);
            ExcelHelper.ReleaseObject(exApp);
        }

        /// <summary>
        /// Сохраняет остатки товаров в указанный файл в формате Excel
        /// </summary>
        /// <param name="remains"></param>
        /// <param name="fileName"></param>
        public static void ExportRemains(List<GoodsRemains> remains, string fileName)
        {
            Workbook wB = null;
            Application exApp = null;
            Worksheet wS = null;

            exApp = new Application();
            exApp.Visible = false;
            wB = exApp.Workbooks.Add();

            Sheets excelsheets = exApp.Worksheets;
            wS = (Worksheet) wB.Sheets[1];

            wS.Columns[1].ColumnWidth = 25;
            wS.Columns[2].ColumnWidth = 25;
            wS.Columns[3].ColumnWidth = 15;
            wS.Columns[4].ColumnWidth = 15;
            wS.Columns[5].ColumnWidth = 15;

            wS.Cells[1, 1].Value = "Остатки товаров";
            wS.Cells[2, 1].Value = string.Format("Дата экспорта: {0:dd.MM.yyyy HH:mm}", DateTime.Now);

            // There is no filter row in this export, so the header returns to row 3 and data
            // starts at row 4.
            wS.Cells[3, 1].Value = "Группа";
            wS.Cells[3, 2].Value = "Наименование";
            wS.Cells[3, 3].Value = "Цена";
            wS.Cells[3, 4].Value = "Количество";
            wS.Cells[3, 5].Value = "Стоимость";

            for (int i = 1; i <= 5; i++)
                BorderAround((Range) wS.Cells[3, i]);

            int row = 4;

            foreach (var item in remains)
            {
                wS.Cells[row, 1].Value = item.GroupName;
                wS.Cells[row, 2].Value = item.GoodsName;
                // Price, count and sum each pass through ToString and the comma-to-dot
                // replacement.
                wS.Cells[row, 3].Value = item.Price.ToString().Replace(",", ".");
                wS.Cells[row, 4].Value = item.Count.ToString().Replace(",", ".");
                wS.Cells[row, 5].Value = item.Sum.ToString().Replace(",", ".");

                for (int i = 1; i <= 5; i++)
                    BorderAround((Range) wS.Cells[row, i]);
                row++;
            }

            wB.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing
            );

            // Close, Quit and the four releases follow the same order as in every other export
            // here.
            wB.Close(Type.Missing, Type.Missing, Type.Missing);
            exApp.Quit();
            ExcelHelper.ReleaseObject(excelsheets);
            ExcelHelper.ReleaseObject(wS);
            ExcelHelper.ReleaseObject(wB);
            ExcelHelper.ReleaseObject(exApp);
        }

        /// <summary>
        /// Draws a continuous line on all four outer edges of the given range and sets the inside
        /// and diagonal lines to none. Every caller passes a single cell, so each bordered cell is
        /// boxed on its own.
        /// </summary>
        private static void BorderAround(Range range)
        {
            Borders border = range.Borders;
            border[XlBordersIndex.xlEdgeLeft].LineStyle = XlLineStyle.xlContinuous;
            border[XlBordersIndex.xlEdgeTop].LineStyle = XlLineStyle.xlContinuous;
            border[XlBordersIndex.xlEdgeBottom].LineStyle = XlLineStyle.xlContinuous;
            border[XlBordersIndex.xlEdgeRight].LineStyle = XlLineStyle.xlContinuous;
            // Color is set on the Borders collection as a whole, so it applies to all of its lines
            // at once, including the four edges drawn above.
            border.Color = 1;
            // The inside and diagonal lines are set to none, so only the outer box remains.
            border[XlBordersIndex.xlInsideVertical].LineStyle = XlLineStyle.xlLineStyleNone;
            border[XlBordersIndex.xlInsideHorizontal].LineStyle = XlLineStyle.xlLineStyleNone;
            border[XlBordersIndex.xlDiagonalUp].LineStyle = XlLineStyle.xlLineStyleNone;
            border[XlBordersIndex.xlDiagonalDown].LineStyle = XlLineStyle.xlLineStyleNone;
            // Only the local reference is cleared here; the Borders object is not passed to
            // ReleaseObject.
            border = null;
        }
    }
}
