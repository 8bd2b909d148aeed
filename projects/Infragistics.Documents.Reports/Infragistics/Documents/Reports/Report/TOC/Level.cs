/*
 * Holds the formatting for one table-of-contents level: the text style, the indents and the leader
 * format. Entries read the style's font and the indents when they measure themselves. The
 * constructor gives all three a default, and the Style and Indents setters reject null, so Measure
 * can read both without a null check.
 */
#region Using
using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Text;
#endregion

namespace Infragistics.Documents.Reports.Report.TOC
{
	internal class Level : ILevel
	{

		#region Leader
		public LeaderFormat Leader
		{
			get
			{
				return this._leader;
			}
		
			set
			{
				this._leader = value;
			}
		}

		private LeaderFormat _leader;
		#endregion
		
		
		#region Indents
		public Indents Indents
		{
			get
			{
				return this._indents;
			}

			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._indents = value;
			}
		}

		private Indents _indents;
		#endregion

		#region Style
		public Infragistics.Documents.Reports.Report.Text.Style Style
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

		private Infragistics.Documents.Reports.Report.Text.Style _style;
		#endregion

		public Level()
		{
			this._style = Infragistics.Documents.Reports.Report.Text.Text.DefaultStyle;
			this._indents = new Indents();
			this._leader = LeaderFormat.Dots;
		}
	}
}
