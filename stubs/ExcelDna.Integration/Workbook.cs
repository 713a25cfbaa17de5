// Stand-in for Excel: the host's in-memory workbook, opened from and saved to a folder of CSV
// files, one <sheet>.csv per sheet, row n of the file being sheet row n.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ExcelDna.Integration
{
    public static class Workbook
    {
        private const int intColumns = 16384;
        private static readonly Dictionary<string, Dictionary<long, object>> dctSheets = new Dictionary<string, Dictionary<long, object>>();

        internal static readonly List<string> SheetNames = new List<string>();

        public static string ActiveSheet { get; internal set; }

        internal static long Key(int row, int column)
        {
            return (long)row * intColumns + column;
        }

        //A sheet that the workbook lacks is added empty
        internal static Dictionary<long, object> Sheet(string name)
        {
            Dictionary<long, object> cells;
            if (!dctSheets.TryGetValue(name, out cells))
            {
                cells = new Dictionary<long, object>();
                dctSheets.Add(name, cells);
                SheetNames.Add(name);
            }
            return cells;
        }

        //Opens the folder's CSV files; the first sheet by name is the active one
        public static void Open(string folder)
        {
            dctSheets.Clear();
            SheetNames.Clear();
            // Only *.csv files become sheets, and cells hold just doubles or strings, with none of
            // the formulas, formats or booleans that an Excel cell can hold.
            foreach (string file in Directory.GetFiles(folder, "*.csv").OrderBy(f => f, StringComparer.Ordinal))
            {
                Dictionary<long, object> cells = Sheet(Path.GetFileNameWithoutExtension(file));
                List<List<string>> rows = ReadCsv(File.ReadAllText(file));
                for (int i = 0; i < rows.Count; i++)
                {
                    for (int j = 0; j < rows[i].Count; j++)
                    {
                        string text = rows[i][j];
                        double number;
                        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                        {
                            cells[Key(i, j)] = number;
                        }
                        else if (text.Length > 0)
                        {
                            cells[Key(i, j)] = text;
                        }
                    }
                }
            }
            ActiveSheet = SheetNames.FirstOrDefault();
        }

        public static void Save(string folder)
        {
            foreach (KeyValuePair<string, Dictionary<long, object>> sheet in dctSheets)
            {
                int rows = sheet.Value.Keys.Select(k => (int)(k / intColumns) + 1).DefaultIfEmpty(0).Max();
                int cols = sheet.Value.Keys.Select(k => (int)(k % intColumns) + 1).DefaultIfEmpty(0).Max();
                StringBuilder csv = new StringBuilder();
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        object value;
                        if (j > 0)
                        {
                            csv.Append(',');
                        }
                        if (sheet.Value.TryGetValue(Key(i, j), out value))
                        {
                            csv.Append(value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture) : Quote((string)value));
                        }
                    }
                    csv.Append('\n');
                }
                File.WriteAllText(Path.Combine(folder, sheet.Key + ".csv"), csv.ToString());
            }
        }

        private static string Quote(string text)
        {
            return text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        private static List<List<string>> ReadCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append(c);
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
