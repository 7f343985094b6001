// Plain in-memory stand-in for the Excel host (Excel is not on this machine): only what the suite
// calls. Cells are kept in memory, and SaveAs writes the first sheet as tab-separated rows.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat { xlOpenXMLWorkbook = 51 }

    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks
    {
        public Workbook Add() => new Workbook();
    }

    public class Workbook
    {
        public Sheets Sheets { get; } = new Sheets();

        public void SaveAs(string fileName, XlFileFormat fileFormat)
        {
            File.WriteAllLines(fileName, Sheets[1].ToRows());
        }
    }

    public class Sheets
    {
        private readonly List<Worksheet> sheets = new List<Worksheet> { new Worksheet { Name = "Sheet1" } };

        // 1-based, as in Excel.
        public Worksheet this[int index] => sheets[index - 1];
    }

    public class Worksheet
    {
        private readonly Dictionary<(int Row, int Column), object> cells = new Dictionary<(int Row, int Column), object>();

        public Worksheet()
        {
            Cells = new Range(this);
            Range = new Range(this);
            Columns = new Range(this);
        }

        public string Name { get; set; }

        // Cells[row, column] reads and writes one cell; Range["A1", "D1"] and Columns["A:D"] give
        // a Range that only stores formatting flags.
        public Range Cells { get; }
        public Range Range { get; }
        public Range Columns { get; }

        internal object GetValue(int row, int column)
        {
            object value;
            return cells.TryGetValue((row, column), out value) ? value : null;
        }

        internal void SetValue(int row, int column, object value)
        {
            cells[(row, column)] = value;
        }

        // Rows 1 to the last used row, columns 1 to the last used column; empty cells are empty fields.
        internal IEnumerable<string> ToRows()
        {
            int lastRow = cells.Keys.Select(key => key.Row).DefaultIfEmpty(0).Max();
            int lastColumn = cells.Keys.Select(key => key.Column).DefaultIfEmpty(0).Max();
            for (int row = 1; row <= lastRow; row++)
                yield return string.Join("\t", Enumerable.Range(1, lastColumn)
                    .Select(column => GetValue(row, column)?.ToString() ?? ""));
        }
    }

    public class Range
    {
        private readonly Worksheet worksheet;

        public Range(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public Font Font { get; } = new Font();
        public bool AutoFitted { get; private set; }

        public object this[int row, int column]
        {
            get { return worksheet.GetValue(row, column); }
            set { worksheet.SetValue(row, column, value); }
        }

        public Range this[string address] => new Range(worksheet);

        public Range this[string cell1, string cell2] => new Range(worksheet);

        public void AutoFit()
        {
            AutoFitted = true;
        }
    }

    public class Font
    {
        public bool Bold { get; set; }
    }
}
