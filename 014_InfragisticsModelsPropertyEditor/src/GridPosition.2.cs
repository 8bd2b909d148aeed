/*
 * Holds an editor's grid cell, its spans and optional alignments, which the constructor leaves
 * null.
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

        /// <summary>
        /// The four integers stay 0 until set.
        /// </summary>
        public int Column { get; set; }

        public int Row { get; set; }

        public int ColumnSpan { get; set; }

        public int RowSpan { get; set; }

        public HorizontalAlignment? HorizontalAlignment { get; set; }

        public VerticalAlignment? VerticalAlignment { get; set; }
    }
}
