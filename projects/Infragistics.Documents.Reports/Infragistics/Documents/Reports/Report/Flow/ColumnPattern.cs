/*
 * Holds a set of column formatting values that Apply stamps onto a flow column by assigning each
 * stored value to it. Alignment and Borders are created in the constructor and their setters
 * reject null. Background, Paddings and Margins are created lazily by their getters and may be set
 * back to null.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Flow
{

    public class ColumnPattern
    {
        private ContentAlignment _alignment;
        private Borders _borders;
        private Margins _margins;
        private Paddings _paddings;
        private Background _background;

        public ColumnPattern()
		{
			_alignment = new ContentAlignment();
			_borders = new Borders();
		}

        #region Properties

		public ContentAlignment Alignment
		{
			get { return _alignment; }
			set
			{
				if (value == null) throw new ArgumentNullException();
				_alignment = value;
			}
		}

		public Background Background
		{
			get
            {
                if (_background == null) _background = new Background();
                return _background;
            }
			set { _background = value; }
		}

		public Borders Borders
		{
			get { return _borders; }
			set
			{
				if (value == null) throw new ArgumentNullException();
				_borders = value;
			}
		}

		public Paddings Paddings
		{
			get
            {
                if (_paddings == null) _paddings = new Paddings();
                return _paddings;
            }
			set { _paddings = value; }
		}

		public Margins Margins
		{
			get
            {
                if (_margins == null) _margins = new Margins();
                return _margins;
            }
			set
			{
				_margins = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reads the backing fields rather than the lazy getters, so a background, padding or
		/// margin that was never read or set reaches the column as null.
		/// </summary>
		public void Apply(IFlowColumn column)
		{
			if (column == null) throw new ArgumentNullException("column");
			column.Alignment = _alignment;
			column.Borders = _borders;
            column.Margins = _margins;
			column.Paddings = _paddings;
			column.Background = _background;
		}

		#endregion
    }
}
