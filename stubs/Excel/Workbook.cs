// Stand-in for Excel, which can't run here: the workbook and its sheets for ExportFacade. SaveAs
// writes the first sheet's filled cells row by row as tab-separated UTF-8 text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Книга Excel (заменитель) с одним листом «Лист1»
    /// </summary>
    public class Workbook : _Workbook
    {
        private readonly WorkbookCollection owner;
        private readonly SheetCollection sheets = new SheetCollection();

        public Workbook(WorkbookCollection owner)
        {
            this.owner = owner;
            sheets.Add(new Worksheet("Лист1"));
        }

        /// <summary>
        /// Листы книги, нумерация с 1
        /// </summary>
        public Sheets Sheets
        {
            get { return sheets; }
        }

        /// <summary>
        /// Записывает заполненные ячейки первого листа в файл Filename: строка листа - строка
        /// файла, ячейки через табуляцию, кодировка UTF-8. Остальные аргументы пропускаются.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode,
            object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout,
            object Local)
        {
            string fileName = Filename as string;
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Не указано имя файла", "Filename");

            Worksheet sheet = (Worksheet) sheets[1];
            StringBuilder text = new StringBuilder();
            int lastRow = sheet.Cells.LastRow;
            for (int row = 1; row <= lastRow; row++)
            {
                int lastColumn = sheet.Cells.LastColumn(row);
                for (int column = 1; column <= lastColumn; column++)
                {
                    if (column > 1)
                        text.Append('\t');
                    text.Append(sheet.Cells.GetText(row, column));
                }
                text.Append(Environment.NewLine);
            }

            File.WriteAllText(fileName, text.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Закрывает книгу без сохранения; аргументы пропускаются
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            owner.Remove(this);
        }
    }

    /// <summary>
    /// Листы книги; индекс - номер листа с 1 или имя листа
    /// </summary>
    public class SheetCollection : Sheets
    {
        private readonly List<Worksheet> items = new List<Worksheet>();

        internal void Add(Worksheet sheet)
        {
            items.Add(sheet);
        }

        public object this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                {
                    Worksheet found = items.Find(x => x.Name == name);
                    if (found == null)
                        throw new ArgumentException("Нет листа с именем " + name, "Index");
                    return found;
                }

                int position = Convert.ToInt32(Index);
                if (position < 1 || position > items.Count)
                    throw new ArgumentOutOfRangeException("Index", "Нет листа с номером " + position);
                return items[position - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
