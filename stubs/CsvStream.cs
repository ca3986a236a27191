// Small working replacement for the maker's CSV reader/writer (Agilent.NPITestbase.CSVreadwrite),
// handing the CSV work to CsvHelper. See README.md.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using CsvHelper;

namespace Agilent.NPITestbase.CSVreadwrite
{
    public class CsvStreamReader
    {
        private readonly List<string[]> rows = new List<string[]>();
        private string fileName;

        // Setting the name reads the whole file; a file that isn't there throws.
        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value;
                rows.Clear();
                using (var reader = new StreamReader(value))
                using (var parser = new CsvParser(reader, CultureInfo.InvariantCulture))
                {
                    while (parser.Read())
                        rows.Add(parser.Record);
                }
            }
        }

        public int RowCount
        {
            get { return rows.Count; }
        }

        public int ColCount
        {
            get { return rows.Count == 0 ? 0 : rows[0].Length; }
        }

        // 1-based row and column.
        public string this[int row, int col]
        {
            get { return rows[row - 1][col - 1]; }
        }
    }

    public class CsvStreamWriter
    {
        private readonly List<string[]> rows = new List<string[]>();

        public string FileName { get; set; }

        // Places the table's rows, not its column names, from row startRow (1-based) on.
        public void AddData(DataTable table, int startRow)
        {
            while (rows.Count < startRow - 1)
                rows.Add(new string[0]);
            foreach (DataRow row in table.Rows)
                rows.Add(Array.ConvertAll(row.ItemArray, Convert.ToString));
        }

        public void Save()
        {
            using (var writer = new StreamWriter(FileName))
            using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture))
            {
                foreach (string[] row in rows)
                {
                    foreach (string cell in row)
                        csv.WriteField(cell);
                    csv.NextRecord();
                }
            }
        }
    }
}
