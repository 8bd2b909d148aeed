/*
 * Describes one column of a flow layout. It keeps a back reference to its owning flow, a width
 * that starts as MaxWidth.Instance, and optional alignment, borders, margins, paddings and
 * background. The public getters create an empty style object on first read and keep it. The
 * internal Resolved getters fall back to shared static defaults without storing anything.
 * ActiveWidth is a working value set from outside and cleared by Reset, and a visitor sees the
 * column as a single node.
 */
using System;




namespace Infragistics.Documents.Reports.Report.Flow
{
	internal class FlowColumn
	:	Element,
		IFlowColumn
	{
		/// <summary>
		/// Owning flow, also returned as IFlow through Parent.
		/// </summary>
		private Flow 			_flow;
		private ContentAlignment	_alignment 	= null;
		private Width 				_width;
		private Borders 			_borders 	= null;
		private Margins 			_margins 	= null;
		private Paddings			_paddings 	= null;
		private Background 			_background	= null;
		private float 				_activeWidth;

		/// <summary>
		/// These defaults are shared by every column whose own value is unset, through the Resolved
		/// getters, so changing one of these instances changes all such columns.
		/// </summary>
		private static Margins 				DefaultMargins 		= new Margins();
		private static ContentAlignment 	DefaultAlignment 	= new ContentAlignment();
		private static Borders 				DefaultBorders 		= new Borders();



		public
		FlowColumn(	Report	report,
					Flow 	flow)
		:	base(	report)
		{
			this._flow 	= flow;
			this._width	= MaxWidth.Instance;
		}



		public override void
		Process(Visitor visitor)
		{
			// Process and Exit are called back to back, so a visitor sees the column as a node
			// with no children.
			visitor.Process(this);
			visitor.Exit(this);
		}

		public override void
		Reset()
		{
			// Only the computed width is cleared; Width and all style settings survive a reset.
			this._activeWidth = 0;
		}

		public override ElementType
		Type
		{
			get
			{
				return ElementType.FlowColumn;
			}
		}



		public float
		ActiveWidth
		{
			get
			{
				return this._activeWidth;
			}

			set
			{
				this._activeWidth = value;
			}
		}

		public ContentAlignment
		Alignment
		{
			get
			{
				// Reading this getter leaves the field non-null, while AlignmentResolved returns
				// the shared default and stores nothing.
				if (this._alignment == null) this._alignment = new ContentAlignment();

				return this._alignment;
			}

			set
			{
				this._alignment = value;
			}
		}

		internal ContentAlignment
		AlignmentResolved
		{
			get
			{
				return (this._alignment == null) ? DefaultAlignment : this._alignment;
			}
		}

		public Background
		Background
		{
			get
			{
				if (this._background == null) this._background = new Background();

				return this._background;
			}

			set
			{
				this._background = value;
			}
		}

		public Borders
		Borders
		{
			get
			{
				if (this._borders == null) this._borders = new Borders();

				return this._borders;
			}

			set
			{
				this._borders = value;
			}
		}

		internal Borders
		BordersResolved
		{
			get
			{
				return (this._borders == null) ? DefaultBorders : this._borders;
			}
		}

		public Flow
		Flow
		{
			get
			{
				return this._flow;
			}
		}

		public Paddings
		Paddings
		{
			get
			{
				if (this._paddings == null) this._paddings = new Paddings();
				return this._paddings;
			}

			set
			{
				this._paddings = value;
			}
		}

		public IFlow
		Parent
		{
			get
			{
				return this.Flow;
			}
		}

		public Margins
		Margins
		{
			get
			{
				if (this._margins == null) this._margins = new Margins();

				return this._margins;
			}

			set
			{
				this._margins = value;
			}
		}

		internal Margins
		MarginsResolved
		{
			get
			{
				return (this._margins == null) ? DefaultMargins : this._margins;
			}
		}

		public Width
		Width
		{
			get
			{
				return this._width;
			}

			set
			{
				// Null is rejected, so Width is never null after construction.
				if (value == null) throw new ArgumentNullException();

				this._width = value;
			}
		}
	}
}
