// Stand-in for Excel, which can't run here: one cell for ExportFacade, usable as the interop
// Range. It keeps its value; border settings are only stored.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Ячейка листа (заменитель); ExportFacade приводит её к Range ради рамок
    /// </summary>
    public class Cell : Range
    {
        private readonly Worksheet sheet;
        private readonly CellBorders borders = new CellBorders();

        public Cell(Worksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
        }

        /// <summary>
        /// Номер строки, с 1
        /// </summary>
        public int Row { get; private set; }

        /// <summary>
        /// Номер столбца, с 1
        /// </summary>
        public int Column { get; private set; }

        /// <summary>
        /// Значение ячейки; null - пустая ячейка
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Рамки ячейки
        /// </summary>
        public Borders Borders
        {
            get { return borders; }
        }

        /// <summary>
        /// Ячейка со смещением от этой, как Range.Item: [1, 1] - она сама
        /// </summary>
        object Range.this[object RowIndex, object ColumnIndex]
        {
            get { return Offset(RowIndex, ColumnIndex); }
            set { Offset(RowIndex, ColumnIndex).Value = value; }
        }

        object Range.get_Value(object RangeValueDataType)
        {
            return Value;
        }

        void Range.set_Value(object RangeValueDataType, object value)
        {
            Value = value;
        }

        public IEnumerator GetEnumerator()
        {
            yield return this;
        }

        private Cell Offset(object rowIndex, object columnIndex)
        {
            int row = IsMissing(rowIndex) ? 1 : Convert.ToInt32(rowIndex);
            int column = IsMissing(columnIndex) ? 1 : Convert.ToInt32(columnIndex);
            return sheet.Cells[Row + row - 1, Column + column - 1];
        }

        private static bool IsMissing(object argument)
        {
            return argument == null || argument == Type.Missing;
        }
    }

    /// <summary>
    /// Рамки ячейки; линии и цвет только запоминаются
    /// </summary>
    public class CellBorders : Borders
    {
        private readonly Dictionary<XlBordersIndex, CellBorder> items = new Dictionary<XlBordersIndex, CellBorder>();

        public object Color { get; set; }

        public Border this[XlBordersIndex Index]
        {
            get
            {
                CellBorder border;
                if (!items.TryGetValue(Index, out border))
                {
                    border = new CellBorder();
                    items.Add(Index, border);
                }
                return border;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }
    }

    /// <summary>
    /// Одна линия рамки
    /// </summary>
    public class CellBorder : Border
    {
        /// <summary>
        /// Стиль линии (XlLineStyle); по умолчанию линии нет
        /// </summary>
        public object LineStyle { get; set; } = XlLineStyle.xlLineStyleNone;
    }
}
