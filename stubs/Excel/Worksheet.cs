// Stand-in for Excel, which can't run here: a worksheet for ExportFacade. Cells keep their
// values in memory; column widths are only stored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Лист книги (заменитель): ячейки и столбцы
    /// </summary>
    public class Worksheet
    {
        private readonly SheetCells cells;
        private readonly SheetColumns columns = new SheetColumns();

        public Worksheet(string name)
        {
            Name = name;
            cells = new SheetCells(this);
        }

        /// <summary>
        /// Имя листа
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Ячейки листа: Cells[строка, столбец], нумерация с 1
        /// </summary>
        public SheetCells Cells
        {
            get { return cells; }
        }

        /// <summary>
        /// Столбцы листа: Columns[номер], нумерация с 1
        /// </summary>
        public SheetColumns Columns
        {
            get { return columns; }
        }
    }

    /// <summary>
    /// Ячейки листа; ячейка создаётся при первом обращении и потом всегда та же
    /// </summary>
    public class SheetCells
    {
        private readonly Worksheet sheet;
        private readonly Dictionary<long, Cell> items = new Dictionary<long, Cell>();

        public SheetCells(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Cell this[int row, int column]
        {
            get
            {
                if (row < 1 || column < 1)
                    throw new ArgumentOutOfRangeException("row", "Строки и столбцы нумеруются с 1");

                long key = Key(row, column);
                Cell cell;
                if (!items.TryGetValue(key, out cell))
                {
                    cell = new Cell(sheet, row, column);
                    items.Add(key, cell);
                }
                return cell;
            }
        }

        /// <summary>
        /// Номер последней строки с заполненной ячейкой, 0 для пустого листа
        /// </summary>
        internal int LastRow
        {
            get
            {
                return items.Values.Where(x => x.Value != null).Select(x => x.Row).DefaultIfEmpty(0).Max();
            }
        }

        /// <summary>
        /// Номер последнего заполненного столбца строки, 0 для пустой строки
        /// </summary>
        internal int LastColumn(int row)
        {
            return items.Values.Where(x => x.Row == row && x.Value != null).Select(x => x.Column)
                .DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Текст ячейки для файла: пусто для пустой ячейки; табуляция и переводы строк
        /// заменяются пробелом, чтобы не ломать строки и поля
        /// </summary>
        internal string GetText(int row, int column)
        {
            Cell cell;
            if (!items.TryGetValue(Key(row, column), out cell) || cell.Value == null)
                return string.Empty;

            string text = Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
            return text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
        }

        private static long Key(int row, int column)
        {
            return ((long) row << 32) | (uint) column;
        }
    }

    /// <summary>
    /// Столбцы листа; столбец создаётся при первом обращении
    /// </summary>
    public class SheetColumns
    {
        private readonly Dictionary<int, Column> items = new Dictionary<int, Column>();

        public Column this[int index]
        {
            get
            {
                if (index < 1)
                    throw new ArgumentOutOfRangeException("index", "Столбцы нумеруются с 1");

                Column column;
                if (!items.TryGetValue(index, out column))
                {
                    column = new Column();
                    items.Add(index, column);
                }
                return column;
            }
        }
    }

    /// <summary>
    /// Столбец листа; ширина только запоминается
    /// </summary>
    public class Column
    {
        /// <summary>
        /// Ширина в символах стандартного шрифта (8.43, как у Excel по умолчанию)
        /// </summary>
        public double ColumnWidth { get; set; } = 8.43;
    }
}
