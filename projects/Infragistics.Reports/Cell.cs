namespace Infragistics.Reports
{
    /// <summary>
    /// The place of an item in the cells of a table: its row and column and how many of them it spans.
    /// </summary>
    public static class Cell
    {
        public static int GetRow(ReportItem item)
        {
            return item.CellPlace[0];
        }

        public static int GetColumn(ReportItem item)
        {
            return item.CellPlace[1];
        }

        public static int GetRowSpan(ReportItem item)
        {
            return item.CellPlace[2];
        }

        public static int GetColumnSpan(ReportItem item)
        {
            return item.CellPlace[3];
        }

        /// <summary>
        /// Places the item in the given row and column, spanning the given numbers of rows and columns.
        /// </summary>
        public static void Set(ReportItem item, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            item.CellPlace = new[] { row, column, rowSpan, columnSpan };
        }
    }
}
