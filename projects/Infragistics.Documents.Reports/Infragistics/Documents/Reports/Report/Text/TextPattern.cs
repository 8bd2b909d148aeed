/*
 * A reusable set of paragraph formatting values that Apply assigns onto a text element. The
 * constructor sets defaults for style, heading, alignment, tabs, borders and margins, and Interval
 * starts at zero. Background, Indents and Paddings start as null and are created only when their
 * getters are first read.
 */
#region Using
using System;
using Infragistics.Documents.Reports.Report;
#endregion

namespace Infragistics.Documents.Reports.Report.Text
{
	public class TextPattern
	{
		#region Alignment
		public TextAlignment Alignment
		{
			get
			{
				return this._alignment;
			}
		
			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._alignment = value;
			}
		}

		private TextAlignment _alignment;
		#endregion

		#region Background
		public Background Background
		{
			get
			{
				// Reading this property creates a Background once, and from then on Apply passes
				// that same instance instead of null.
				if ( this._background == null )
					this._background = new Background();

				return this._background;
			}
			
			set
			{
				this._background = value;
			}
		}

		private Background _background;
		#endregion

		#region Borders
		public Borders Borders
		{
			get
			{
				return this._borders;
			}
		
			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._borders = value;
			}
		}

		private Borders _borders;
		#endregion

		#region Heading
		public TextHeading Heading
		{
			get
			{
				return this._heading;
			}
			set
			{
				this._heading = value;
			}
		}

		private TextHeading _heading;
		#endregion

		#region Indents
		public Indents Indents
		{
			get
			{
				if ( this._indents == null )
					this._indents = new Indents();

                return this._indents;
			}
			
			set
			{
				this._indents = value;
			}
		}

		private Indents _indents;
		#endregion

		#region Interval
		public float Interval
		{
			get
			{
				return this._interval;
			}
		
			set
			{
				this._interval = value;
			}
		}

		private float _interval;
		#endregion

		#region Paddings
		public Paddings Paddings
		{
			get
			{
				if ( this._paddings == null )
					this._paddings = new Paddings();

				return this._paddings;
			}
			
			set
			{
				this._paddings = value;
			}
		}

		private Paddings _paddings;
		#endregion
		
		#region Margins
		public Margins Margins
		{
			get
			{
				return this._margins;
			}

			set
			{
				this._margins = value;
			}
		}

		private Margins _margins;
		#endregion
		
		#region ctor
		public TextPattern()
		{
			this._style = Text.DefaultStyle;
			this._heading = TextHeading.Normal;
			this._alignment = TextAlignment.Left;
			this._tabs = new Tabs();
			this._borders = new Borders();
			this._margins = new Margins();
		}
		#endregion

		#region Style
		public Style Style
		{
			get
			{
				return this._style;
			}
			
			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._style = value;
			}
		}

		private Style _style;
		#endregion
    
		#region Tabs
		public Tabs Tabs
		{
			get
			{
				return this._tabs;
			}

			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._tabs = value;
			}
		}

		private Tabs _tabs;
		#endregion


		#region Apply
		/// <summary>
		/// Apply reads the backing fields, not the getters, so a Background, Indents or Paddings
		/// that was never read or set is passed to the text as null.
		/// </summary>
		public void Apply( IText text )
		{
			if ( text == null )
				throw new ArgumentNullException( "text" );

			text.Style = this._style;
			text.Heading = this._heading;
			text.Alignment = this._alignment;
			text.Interval = this._interval;
			text.Indents = this._indents;
			text.Tabs = this._tabs;
			text.Borders = this._borders;
			text.Margins = this._margins;
			text.Paddings = this._paddings;
			text.Background = this._background;
		}
		#endregion
	}
}
