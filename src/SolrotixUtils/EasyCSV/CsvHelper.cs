using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace SolrotixUtils.EasyCSV
{
    /// <summary>
    /// CSV tables: parses a text table once under a name, then converts its rows into objects keyed
    /// by their first column.
    /// </summary>
    public static class CsvHelper
    {
        private class Table
        {
            public string[] header;
            public List<string[]> rows = new List<string[]>();
        }

        private static char separator = ',';
        private static readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();

        public static void Init(char separator)
        {
            CsvHelper.separator = separator;
        }

        /// <summary>
        /// Parses text into the table tableName, replacing any table of that name. Every non-empty
        /// line is a row (cells trimmed); row 0 is the header of column names, and the first column
        /// is the key of each row (the game's one form: hasHeader and keyIsFirstColumn).
        /// </summary>
        public static void Create(string tableName, string text, bool hasHeader, bool keyIsFirstColumn)
        {
            var table = new Table();
            foreach (var line in text.Split('\n'))
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                var cells = line.Split(separator);
                for (int i = 0; i < cells.Length; i++)
                {
                    cells[i] = cells[i].Trim();
                }
                table.rows.Add(cells);
            }
            if (table.rows.Count > 0)
            {
                table.header = table.rows[0];
            }
            tables[tableName] = table;
        }

        /// <summary>
        /// One T a row from row dataStartRow on (row 0 being the first line, the header). Cells go
        /// to the public fields of T named by the header; empty cells and unknown columns are left alone.
        /// </summary>
        public static IDictionary<string, T> ConvertToDictionary<T>(string tableName, int dataStartRow) where T : new()
        {
            var result = new Dictionary<string, T>();
            Table table;
            if (!tables.TryGetValue(tableName, out table) || table.header == null)
            {
                return result;
            }
            var fields = Array.ConvertAll(table.header, name => typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Instance));
            for (int r = dataStartRow; r < table.rows.Count; r++)
            {
                var cells = table.rows[r];
                object item = new T();
                for (int c = 0; c < cells.Length && c < table.header.Length; c++)
                {
                    var field = fields[c];
                    if (field != null && cells[c].Length > 0)
                    {
                        field.SetValue(item, Convert.ChangeType(cells[c], field.FieldType, CultureInfo.InvariantCulture));
                    }
                }
                result[cells[0]] = (T)item;
            }
            return result;
        }
    }
}
