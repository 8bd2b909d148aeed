// Stands in for Infragistics.Documents.Excel's Workbook and its worksheet collection; Load/Save go through ClosedXML
// (.xlsx), and Load reads the binary .xls format through ExcelDataReader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using ExcelDataReader;

namespace Infragistics.Documents.Excel
{
    public enum WorkbookFormat { Excel97To2003, Excel2007 }

    public class Workbook
    {
        public Workbook() : this(WorkbookFormat.Excel2007) { }

        public Workbook(WorkbookFormat format)
        {
            this.CurrentFormat = format;
            this.Worksheets = new WorksheetCollection(this);
        }

        public WorkbookFormat CurrentFormat { get; private set; }

        public WorksheetCollection Worksheets { get; private set; }

        // The binary .xls format (Excel 97-2003) starts with the compound file signature.
        private static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        // Reads values, formulas and number formats of the used cells.
        public static Workbook Load(Stream stream)
        {
            long start = stream.Position;
            var head = new byte[CompoundFileSignature.Length];
            int read = stream.Read(head, 0, head.Length);
            stream.Position = start;
            if (read == head.Length && head.SequenceEqual(CompoundFileSignature))
                return LoadBinary(stream);

            var result = new Workbook();
            using (var source = new XLWorkbook(stream))
            {
                foreach (var sheet in source.Worksheets)
                {
                    var worksheet = result.Worksheets.Add(sheet.Name);
                    foreach (var cell in sheet.CellsUsed())
                    {
                        var target = worksheet.Rows[cell.Address.RowNumber - 1].Cells[cell.Address.ColumnNumber - 1];
                        if (cell.HasFormula)
                            target.Formula = "=" + cell.FormulaA1;
                        var value = cell.Value;
                        string format = cell.Style.NumberFormat.Format;
                        // A cell holding an error value gets no Value in this stub, unlike the
                        // library, which loads it as an error value.
                        if (value.IsNumber) target.Value = value.GetNumber();
                        else if (value.IsText) target.Value = value.GetText();
                        else if (value.IsBoolean) target.Value = value.GetBoolean();
                        else if (value.IsDateTime) { target.Value = value.GetDateTime().ToOADate(); if (string.IsNullOrEmpty(format)) format = "m/d/yyyy h:mm"; }
                        else if (value.IsTimeSpan) { target.Value = value.GetTimeSpan().TotalDays; if (string.IsNullOrEmpty(format)) format = "h:mm:ss"; }
                        target.CellFormat.FormatString = string.IsNullOrEmpty(format) ? "General" : format;
                    }
                }
            }
            return result;
        }

        // Reads an .xls file's cell values (a formula cell gives its last computed value) and number formats;
        // dates and times go back to the serial numbers that the file holds.
        private static Workbook LoadBinary(Stream stream)
        {
            var result = new Workbook(WorkbookFormat.Excel97To2003);
            using (var reader = ExcelReaderFactory.CreateBinaryReader(stream))
            {
                do
                {
                    var worksheet = result.Worksheets.Add(reader.Name);
                    for (int row = 0; reader.Read(); row++)
                    {
                        for (int column = 0; column < reader.FieldCount; column++)
                        {
                            object value = reader.GetValue(column);
                            if (value == null)
                                continue;
                            var target = worksheet.Rows[row].Cells[column];
                            if (value is DateTime) target.Value = ((DateTime)value).ToOADate();
                            else if (value is TimeSpan) target.Value = ((TimeSpan)value).TotalDays;
                            else if (value is string || value is bool) target.Value = value;
                            else target.Value = Convert.ToDouble(value);
                            string format = reader.GetNumberFormatString(column);
                            target.CellFormat.FormatString = string.IsNullOrEmpty(format) ? "General" : format;
                        }
                    }
                }
                while (reader.NextResult());
            }
            return result;
        }

        // Writes the workbook as an Open XML package (also for Excel97To2003: the binary format is not written here).
        public void Save(Stream stream)
        {
            using (var target = new XLWorkbook())
            {
                foreach (var worksheet in this.Worksheets)
                    worksheet.WriteTo(target.AddWorksheet(worksheet.Name));
                target.SaveAs(stream);
            }
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> _items = new List<Worksheet>();
        private readonly Workbook _workbook;

        internal WorksheetCollection(Workbook workbook) { this._workbook = workbook; }

        public int Count { get { return this._items.Count; } }

        public Worksheet this[int index] { get { return this._items[index]; } }

        public Worksheet this[string name] { get { return this._items.First(w => w.Name == name); } }

        public Worksheet Add(string name)
        {
            var worksheet = new Worksheet(this._workbook, name);
            this._items.Add(worksheet);
            return worksheet;
        }

        public IEnumerator<Worksheet> GetEnumerator() { return this._items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }
}
