// Stand-in for Excel-DNA: a block of cells on one sheet of the in-memory workbook, zero-based.
using System;
using System.Collections.Generic;

namespace ExcelDna.Integration
{
    public class ExcelReference
    {
        private readonly string strSheet;

        public int RowFirst { get; }
        public int RowLast { get; }
        public int ColumnFirst { get; }
        public int ColumnLast { get; }

        public ExcelReference(int row, int column)
            : this(row, row, column, column)
        {
        }

        public ExcelReference(int rowFirst, int rowLast, int columnFirst, int columnLast)
            : this(rowFirst, rowLast, columnFirst, columnLast, Workbook.ActiveSheet)
        {
        }

        public ExcelReference(int rowFirst, int rowLast, int columnFirst, int columnLast, string sheetName)
        {
            RowFirst = rowFirst;
            RowLast = rowLast;
            ColumnFirst = columnFirst;
            ColumnLast = columnLast;
            strSheet = sheetName;
        }

        //One cell gives its value, a block gives object[rows, columns]
        public object GetValue()
        {
            Dictionary<long, object> cells = Workbook.Sheet(strSheet);
            object[,] values = new object[RowLast - RowFirst + 1, ColumnLast - ColumnFirst + 1];
            for (int i = 0; i < values.GetLength(0); i++)
            {
                for (int j = 0; j < values.GetLength(1); j++)
                {
                    object value;
                    values[i, j] = cells.TryGetValue(Workbook.Key(RowFirst + i, ColumnFirst + j), out value) ? value : ExcelEmpty.Value;
                }
            }
            return values.Length == 1 ? values[0, 0] : values;
        }

        //Writes a block from the top-left cell; a null clears its cell, what falls outside the reference is dropped
        public bool SetValue(object value)
        {
            Dictionary<long, object> cells = Workbook.Sheet(strSheet);
            // A lone value fails this cast in this stub, while Excel-DNA's SetValue also takes one
            // value and fills the reference with it.
            object[,] values = (object[,])value;
            int rows = Math.Min(values.GetLength(0), RowLast - RowFirst + 1);
            int cols = Math.Min(values.GetLength(1), ColumnLast - ColumnFirst + 1);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    long key = Workbook.Key(RowFirst + i, ColumnFirst + j);
                    object cell = values[i, j];
                    if (cell == null)
                    {
                        cells.Remove(key);
                    }
                    else
                    {
                        // Every value that is not text is stored as a double here, so true becomes
                        // 1, where Excel keeps a boolean.
                        cells[key] = cell is string ? cell : Convert.ToDouble(cell);
                    }
                }
            }
            return true;
        }
    }
}
