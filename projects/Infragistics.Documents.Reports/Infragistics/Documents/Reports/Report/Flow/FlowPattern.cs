/*
 * Holds formatting for a whole flow plus a nested ColumnPattern for its columns. Apply copies the
 * flow-level values onto a flow and then runs the column pattern over each of that flow's columns.
 * Null handling matches ColumnPattern: alignment and borders are eager and non-null, while
 * background, paddings and margins are lazy and nullable.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Flow
{

    public class FlowPattern
    {
        private ContentAlignment _alignment;
        private Borders _borders;
        private Margins _margins;
        private Paddings _paddings;
        private Background _background;
        private ColumnPattern _column;

        public FlowPattern()
		{
			_alignment = new ContentAlignment();
			_borders = new Borders();
			_column = new ColumnPattern();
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

		/// <summary>
		/// Read-only: the nested pattern is created once in the constructor and is edited in place.
		/// </summary>
		public ColumnPattern Column
		{
			get { return _column; }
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
		/// The argument must be a Flow whose Columns hold FlowColumn items, since both casts throw
		/// InvalidCastException otherwise. As in ColumnPattern, lazy fields that were never read
		/// are passed as null.
		/// </summary>
		public void Apply(IFlow flow)
		{
			if (flow == null) throw new ArgumentNullException("flow");
			flow.Alignment = _alignment;
			flow.Borders = _borders;
			flow.Margins = _margins;
			flow.Paddings = _paddings;
			flow.Background = _background;
			foreach (FlowColumn column in ((Flow)flow).Columns)
			{
				_column.Apply(column);
			}
		}

		#endregion
    }
}
