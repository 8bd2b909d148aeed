namespace Infragistics.Reports.Excel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Documents.Excel;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Places the items of a report on the cells of the worksheet.
    /// </summary>
    internal interface ILayoutManager
    {
        int RowOffset { get; set; }

        int RowSpan { get; set; }

        int ColumnSpan { get; set; }

        WorksheetCell CurrentCell { get; }

        void AdjustCellPosition(ReportItem item);

        void UnmergeRegion();

        ColumnData GetColumnDataForItem(ReportItem item);
    }

    /// <summary>
    /// The columns of the worksheet an item spans.
    /// </summary>
    internal class ColumnData
    {
        public int FirstColumn { get; set; }

        public int LastColumn { get; set; }
    }

    /// <summary>
    /// Lays the report out on a grid of cells: a column between every two horizontal edges of the report's items, and
    /// a row for every top of the items of a section, the sections following each other down the worksheet. An item
    /// takes the cell at its top and left, merged across the columns it spans.
    /// </summary>
    internal class LayoutManager : ILayoutManager
    {
        private const double TwipsPerPixel = 15;
        private readonly ExcelDocument _document;
        private readonly double[] _edges;
        private readonly List<double> _sectionRowTops = new List<double>();
        private ReportItem _currentSection;
        private int _sectionFirstRow;
        private int _nextRow;

        public LayoutManager(ExcelDocument document, Report report)
        {
            this._document = document;
            var rects = report.Sections.SelectMany(s => s.Children.OfType<Reports.ReportItem>()).Select(i => i.DefinitionRect).ToList();
            this._edges = rects.SelectMany(r => new[] { r.Left, r.Right }).Concat(new[] { 0d }).Select(e => Math.Round(e)).Distinct().OrderBy(e => e).ToArray();
            for (var column = 0; column + 1 < this._edges.Length; column++)
            {
                // Column widths are in 256ths of a character of 105 twips.
                document.ActiveWorksheet.Columns[column].Width = (int)((this._edges[column + 1] - this._edges[column]) * TwipsPerPixel * 256 / 105);
            }
        }

        public int RowOffset { get; set; }

        public int RowSpan { get; set; }

        public int ColumnSpan { get; set; }

        public WorksheetCell CurrentCell { get; private set; }

        public void AdjustCellPosition(ReportItem item)
        {
            var section = item.Parent ?? item;
            if (section != this._currentSection)
            {
                this._currentSection = section;
                this._sectionFirstRow = this._nextRow;
                this._sectionRowTops.Clear();
            }

            var top = Math.Round(item.PositionYInPx);
            var index = this._sectionRowTops.IndexOf(top);
            if (index < 0)
            {
                this._sectionRowTops.Add(top);
                index = this._sectionRowTops.Count - 1;
            }

            var row = this.RowOffset + this._sectionFirstRow + index;
            this._nextRow = Math.Max(this._nextRow, this._sectionFirstRow + index + 1);
            var worksheetRow = this._document.ActiveWorksheet.Rows[row];
            worksheetRow.Height = Math.Max(worksheetRow.Height, (int)(item.HeightInPx * TwipsPerPixel));

            var columns = this.GetColumnDataForItem(item);
            this.CurrentCell = worksheetRow.Cells[columns.FirstColumn];
            if (columns.LastColumn > columns.FirstColumn && this.CurrentCell.AssociatedMergedCellsRegion == null)
            {
                this._document.ActiveWorksheet.MergedCellsRegions.Add(row, columns.FirstColumn, row, columns.LastColumn);
            }
        }

        public void UnmergeRegion()
        {
            var region = this.CurrentCell == null ? null : this.CurrentCell.AssociatedMergedCellsRegion;
            if (region != null)
            {
                this._document.ActiveWorksheet.MergedCellsRegions.Remove(region);
            }
        }

        public ColumnData GetColumnDataForItem(ReportItem item)
        {
            var left = Math.Round(item.PositionXInPx);
            var right = Math.Round(item.PositionXInPx + item.WidthInPx);
            var first = Math.Max(0, Array.FindLastIndex(this._edges, e => e <= left));
            var last = Math.Max(first, Array.FindIndex(this._edges, e => e >= right) - 1);
            return new ColumnData { FirstColumn = first, LastColumn = last < 0 ? first : last };
        }
    }
}
