/*
 * Measures one index entry as a fixed-height line and adds an ItemArea for it to the composition.
 * A state machine in the inherited state field lets a call that returns BreakBefore resume at
 * FreshBreak on the next call. The entry's level supplies both the font and the indents.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Index;
using Infragistics.Documents.Reports.Report.Targets;

namespace Infragistics.Documents.Reports.Report.Index
{
	/// <summary>
	/// One index entry laid out as a line: its caption and the numbers of the pages its targets
	/// land on. An entry is not split; if it does not fit it moves to the next page.
	/// </summary>
	internal class Item : Element
	{
		private IndexLevel _level;
		private string _caption;
		private ReportTargetCollection _targets;

		public Item( Report report, IndexLevel level, string caption, ReportTargetCollection targets ) : base( report )
		{
			this._level = level;
			this._caption = caption;
			this._targets = targets;
		}

		public string Caption
		{
			get { return this._caption; }
		}

		public IndexLevel Level
		{
			get { return this._level; }
		}

		public ReportTargetCollection Targets
		{
			get { return this._targets; }
		}

		public override MeasureResult Measure( Composition composition, IGraphics graphics, MeasureMode mode )
		{
			IndexLevel level = this.Level;
			graphics.Font = level.Style.Font;
			// The line height is the font's metric height plus the top and bottom indents, so 12
			// plus 2 and 4 gives 18.
			float height = graphics.FontMetrics.Height + level.Indents.Top + level.Indents.Bottom;

			while ( true )
			{
				switch ( this._state )
				{
					case MeasureState.Start:
					case MeasureState.FreshBreak:
						this._freshBreak = this._state == MeasureState.FreshBreak;
						// Flush modes skip the fit check and create the line while any height
						// remains, even less than it needs; with none left, no area is added.
						if ( mode == MeasureMode.Normal )
							this._state = MeasureState.CheckOffset;
						else
							this._state = composition.ResidualHeight > 0 ? MeasureState.Create : MeasureState.End;
						break;

					case MeasureState.CheckOffset:
						// The next call then starts at FreshBreak on new space with _freshBreak
						// set.
						if ( composition.ResidualHeight < height )
						{
							this._state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}
						this._state = MeasureState.Create;
						break;

					case MeasureState.Create:
						ItemArea area = new ItemArea( this );
						area.Parent = composition;
						// Left and right indents narrow the area itself, while top and bottom
						// indents become its padding.
						area.Left = composition.Scene.Left + level.Indents.Left;
						area.Top = composition.Scene.Top + composition.ActiveHeight;
						area.Width = composition.Scene.Width - level.Indents.Left - level.Indents.Right;
						area.Height = height;
						area.Paddings = new Paddings( 0, 0, level.Indents.Top, level.Indents.Bottom );
						area.ResetScene();
						composition.Content.Add( area );
						// This places the next entry below this one.
						composition.ActiveHeight += height;
						this._state = MeasureState.End;
						break;

					case MeasureState.End:
						return MeasureResult.Ok;
				}
			}
		}

		public override ElementType Type
		{
			get { return ElementType.IndexItem; }
		}
	}
}
