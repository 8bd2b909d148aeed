// Stands in for Infragistics.Documents.Excel's Worksheet, rows, columns, cells and merged regions (0-based indexes, sizes in twips).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
    public class Worksheet
    {
        internal Worksheet(Workbook workbook, string name)
        {
            this.Workbook = workbook;
            this.Name = name;
            this.Rows = new WorksheetRowCollection(this);
            this.Columns = new WorksheetColumnCollection();
            this.MergedCellsRegions = new WorksheetMergedCellsRegionCollection(this);
            this.Shapes = new WorksheetShapeCollection();
        }

        public Workbook Workbook { get; private set; }
        public string Name { get; set; }
        public WorksheetRowCollection Rows { get; private set; }
        public WorksheetColumnCollection Columns { get; private set; }
        public WorksheetMergedCellsRegionCollection MergedCellsRegions { get; private set; }
        public WorksheetShapeCollection Shapes { get; private set; }

        // The twip rectangle covering rows/columns first..last.
        internal Rect GetBoundsInTwips(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            double left = 0, top = 0, width = 0, height = 0;
            for (int c = 0; c <= lastColumn; c++)
            {
                double w = this.Columns.WidthInTwips(c);
                if (c < firstColumn) left += w; else width += w;
            }
            for (int r = 0; r <= lastRow; r++)
            {
                double h = this.Rows.HeightInTwips(r);
                if (r < firstRow) top += h; else height += h;
            }
            return new Rect(left, top, width, height);
        }

        internal void WriteTo(IXLWorksheet sheet)
        {
            foreach (var column in this.Columns.Sized)
                sheet.Column(column.Key + 1).Width = column.Value / 256.0;
            foreach (var row in this.Rows)
            {
                if (row.Height > 0)
                    sheet.Row(row.Index + 1).Height = row.Height / 20.0;
                foreach (var cell in row.Cells)
                    cell.WriteTo(sheet.Cell(row.Index + 1, cell.ColumnIndex + 1));
            }
            foreach (var region in this.MergedCellsRegions)
            {
                var range = sheet.Range(region.FirstRow + 1, region.FirstColumn + 1, region.LastRow + 1, region.LastColumn + 1);
                range.Merge();
                // Only the top-left cell gets the region's format, so borders and fill set on the
                // region reach that cell alone in the saved sheet, while the library applies a
                // region's format to all of its cells.
                region.WriteTo(range.FirstCell());
            }
            foreach (var shape in this.Shapes)
                shape.WriteTo(sheet);
        }
    }

    public class WorksheetRowCollection : IEnumerable<WorksheetRow>
    {
        private readonly SortedDictionary<int, WorksheetRow> _rows = new SortedDictionary<int, WorksheetRow>();
        private readonly Worksheet _worksheet;

        internal WorksheetRowCollection(Worksheet worksheet) { this._worksheet = worksheet; }

        // Rows come into being when first reached, as in the library.
        public WorksheetRow this[int index]
        {
            get
            {
                WorksheetRow row;
                if (!this._rows.TryGetValue(index, out row))
                    this._rows[index] = row = new WorksheetRow(this._worksheet, index);
                return row;
            }
        }

        internal double HeightInTwips(int index)
        {
            WorksheetRow row;
            // Rows with no height set count as 300 twips (15 points) here, whatever the fonts,
            // while the library takes the worksheet's default row height.
            return this._rows.TryGetValue(index, out row) && row.Height > 0 ? row.Height : 300;
        }

        public IEnumerator<WorksheetRow> GetEnumerator() { return this._rows.Values.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class WorksheetRow
    {
        internal WorksheetRow(Worksheet worksheet, int index)
        {
            this.Worksheet = worksheet;
            this.Index = index;
            this.Cells = new WorksheetCellCollection(this);
        }

        public Worksheet Worksheet { get; private set; }
        public int Index { get; private set; }

        // Height in twips; 0 is the default height.
        public int Height { get; set; }
        public WorksheetCellCollection Cells { get; private set; }
    }

    public class WorksheetCellCollection : IEnumerable<WorksheetCell>
    {
        private readonly SortedDictionary<int, WorksheetCell> _cells = new SortedDictionary<int, WorksheetCell>();
        private readonly WorksheetRow _row;

        internal WorksheetCellCollection(WorksheetRow row) { this._row = row; }

        public WorksheetCell this[int index]
        {
            get
            {
                WorksheetCell cell;
                if (!this._cells.TryGetValue(index, out cell))
                    this._cells[index] = cell = new WorksheetCell(this._row, index);
                return cell;
            }
        }

        public IEnumerator<WorksheetCell> GetEnumerator() { return this._cells.Values.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class WorksheetColumnCollection
    {
        internal readonly SortedDictionary<int, int> Sized = new SortedDictionary<int, int>();

        /// <summary>
        /// Each read makes a new WorksheetColumn over the shared width table, so two reads of one
        /// index give different objects with the same width; the library hands back one column
        /// object per index.
        /// </summary>
        public WorksheetColumn this[int index] { get { return new WorksheetColumn(this, index); } }

        // Widths are in 256ths of the zero character, taken as 105 twips; the default is 8.43 characters.
        internal double WidthInTwips(int index)
        {
            int width;
            return (this.Sized.TryGetValue(index, out width) ? width : 2158) * 105.0 / 256;
        }
    }

    public class WorksheetColumn
    {
        private readonly WorksheetColumnCollection _owner;

        internal WorksheetColumn(WorksheetColumnCollection owner, int index) { this._owner = owner; this.Index = index; }

        public int Index { get; private set; }

        public int Width
        {
            get { int width; return this._owner.Sized.TryGetValue(this.Index, out width) ? width : -1; }
            set { this._owner.Sized[this.Index] = value; }
        }
    }

    public class WorksheetCell
    {
        private WorksheetCellFormat _format;

        internal WorksheetCell(WorksheetRow row, int columnIndex)
        {
            this.Row = row;
            this.ColumnIndex = columnIndex;
        }

        public WorksheetRow Row { get; private set; }
        public Worksheet Worksheet { get { return this.Row.Worksheet; } }
        public int RowIndex { get { return this.Row.Index; } }
        public int ColumnIndex { get; private set; }
        public object Value { get; set; }

        // The formula text ("=A1+1"), or null for a plain value.
        public string Formula { get; set; }

        public IWorksheetCellFormat CellFormat { get { return this._format ?? (this._format = new WorksheetCellFormat()); } }

        public WorksheetMergedCellsRegion AssociatedMergedCellsRegion
        {
            get { return this.Worksheet.MergedCellsRegions.FirstOrDefault(r => r.Contains(this.RowIndex, this.ColumnIndex)); }
        }

        // The format in force: the cell's own one, or the defaults.
        public IWorksheetCellFormat GetResolvedCellFormat() { return this.CellFormat; }

        public Rect GetBoundsInTwips() { return this.Worksheet.GetBoundsInTwips(this.RowIndex, this.ColumnIndex, this.RowIndex, this.ColumnIndex); }

        internal void WriteTo(IXLCell cell)
        {
            if (this.Formula != null)
                cell.FormulaA1 = this.Formula.TrimStart('=');
            else
                cell.Value = WorksheetCell.ToCellValue(this.Value);
            if (this._format != null)
                this._format.WriteTo(cell.Style);
        }

        internal static XLCellValue ToCellValue(object value)
        {
            if (value == null) return Blank.Value;
            if (value is bool) return (bool)value;
            if (value is DateTime) return (DateTime)value;
            if (value is TimeSpan) return (TimeSpan)value;
            if (value is string || value is char || value is Enum) return value.ToString();
            if (value is IConvertible) return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }

    public class WorksheetMergedCellsRegionCollection : IEnumerable<WorksheetMergedCellsRegion>
    {
        private readonly List<WorksheetMergedCellsRegion> _items = new List<WorksheetMergedCellsRegion>();
        private readonly Worksheet _worksheet;

        internal WorksheetMergedCellsRegionCollection(Worksheet worksheet) { this._worksheet = worksheet; }

        public int Count { get { return this._items.Count; } }

        public WorksheetMergedCellsRegion Add(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            if (this._items.Any(r => r.FirstRow <= lastRow && firstRow <= r.LastRow && r.FirstColumn <= lastColumn && firstColumn <= r.LastColumn))
                throw new InvalidOperationException("The region overlaps a merged region.");
            var region = new WorksheetMergedCellsRegion(this._worksheet, firstRow, firstColumn, lastRow, lastColumn);
            this._items.Add(region);
            return region;
        }

        public bool Remove(WorksheetMergedCellsRegion region) { return this._items.Remove(region); }

        public IEnumerator<WorksheetMergedCellsRegion> GetEnumerator() { return this._items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class WorksheetMergedCellsRegion
    {
        private readonly WorksheetCellFormat _format = new WorksheetCellFormat();

        internal WorksheetMergedCellsRegion(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            this.Worksheet = worksheet;
            this.FirstRow = firstRow;
            this.FirstColumn = firstColumn;
            this.LastRow = lastRow;
            this.LastColumn = lastColumn;
        }

        public Worksheet Worksheet { get; private set; }
        public int FirstRow { get; private set; }
        public int FirstColumn { get; private set; }
        public int LastRow { get; private set; }
        public int LastColumn { get; private set; }
        /// <summary>
        /// Kept apart from the top-left cell's own Value until the sheet is written, when a
        /// non-null value here replaces that cell's value; in the library the region and its
        /// top-left cell share one value.
        /// </summary>
        public object Value { get; set; }
        public IWorksheetCellFormat CellFormat { get { return this._format; } }

        public Rect GetBoundsInTwips() { return this.Worksheet.GetBoundsInTwips(this.FirstRow, this.FirstColumn, this.LastRow, this.LastColumn); }

        internal bool Contains(int row, int column)
        {
            return row >= this.FirstRow && row <= this.LastRow && column >= this.FirstColumn && column <= this.LastColumn;
        }

        internal void WriteTo(IXLCell cell)
        {
            if (this.Value != null)
                cell.Value = WorksheetCell.ToCellValue(this.Value);
            this._format.WriteTo(cell.Style);
        }
    }
}
