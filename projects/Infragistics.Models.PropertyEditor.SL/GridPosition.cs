/*
 * Holds where an item sits in a grid: its row and column, how many it spans, and optional
 * alignments that stay null unless set.
 */
using System.Windows;

namespace Infragistics.Models.PropertyEditor
{
    public class GridPosition
    {
        public GridPosition()
        {
            this.HorizontalAlignment = null;
            this.VerticalAlignment = null;
        }
        public int Column { get; set; }
        public int Row { get; set; }

        public int ColumnSpan { get; set; }
        public int RowSpan { get; set; }

        public HorizontalAlignment? HorizontalAlignment { get; set; }
        public VerticalAlignment? VerticalAlignment { get; set; }
    }
}
