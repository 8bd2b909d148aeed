/*
 * Places one table-of-contents entry as a fixed-height area inside a composition. Measure is a
 * state machine whose position lives in the inherited _state field, so a call that returns
 * BreakBefore resumes at FreshBreak on the next call. The entry's height is one font line of its
 * level's style plus the level's top and bottom indents, whatever the text is. Normal mode first
 * checks that this height still fits, while flush modes skip the check. Once placed, an ItemArea
 * is appended to the composition and the active height grows by the same amount.
 */
#region Using
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.TOC;
using Infragistics.Documents.Reports.Report.Text;
#endregion

namespace Infragistics.Documents.Reports.Report.TOC
{
	internal class Item : Element
	{
		/// <summary>
		/// The level supplies the font and indents that Measure reads; the text is only stored
		/// here.
		/// </summary>
		public Item( Report report, Level level, Infragistics.Documents.Reports.Report.Text.Text text ) : base( report )
		{
			this._level = level;
			this._text = text;
		}

		#region Level
		public Level Level
		{
			get
			{
				return this._level;
			}
		}

		private Level _level;
		#endregion

		#region Text
		public Infragistics.Documents.Reports.Report.Text.Text Text
		{
			get
			{
				return this._text;
			}
		}

		private Infragistics.Documents.Reports.Report.Text.Text _text;
		#endregion

		#region Measure
		public override MeasureResult Measure( Composition composition, IGraphics graphics, MeasureMode mode )
		{
			//  Area
			ItemArea body = null;
			//  Prepare graphics
			graphics.Font = this._level.Style.Font;
			// For example, a font height of 12 with a top indent of 2 and a bottom indent of 3
			// gives 17, the height the entry always takes.
			float offsetHeight = graphics.FontMetrics.Height
				+ (float)this._level.Indents.Top
				+ (float)this._level.Indents.Bottom;
			while ( true )
			{
				switch ( this._state )
				{
					//  Start
					case MeasureState.Start:
					{
						this._freshBreak = false;

						switch ( mode )
						{
							case MeasureMode.Normal:
							{
								this._state = MeasureState.CheckOffset;
								break;
							}

							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
							{
								// A flush places the entry only while some height is left, and a
								// master flush always places it. Otherwise the entry is skipped.
								if ( mode == MeasureMode.MasterFlush || composition.ResidualHeight > 0.0F )
									this._state = MeasureState.Create;
								else
									this._state = MeasureState.End;

								break;
							}
						}
						break;
					}

					//  FreshBreak
					case MeasureState.FreshBreak:
					{
						// Unlike Start, a master flush here still needs some residual height;
						// otherwise the entry ends without an area.
						this._freshBreak = true;

						switch ( mode )
						{
							case MeasureMode.Normal:
							{
								this._state = MeasureState.CheckOffset;
								break;
							}
							
							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
							{
								if ( composition.ResidualHeight > 0.0F )
									this._state = MeasureState.Create;
								else
									this._state = MeasureState.End;

								break;
							}
						}
						break;
					}

					//  CheckOffset
					case MeasureState.CheckOffset:
					{
						// With 10 units left and an offsetHeight of 17 the entry does not fit, so
						// the caller is asked to break first and the next call resumes from
						// FreshBreak.
						if ( composition.ResidualHeight < offsetHeight )
						{
							this._state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}

						this._state = MeasureState.Create;
						break;
					}

					//  Create
					case MeasureState.Create:
					{
						body = new ItemArea( this );
						body.Parent = composition;
						body.Left = composition.Scene.Left;
						// The area starts where the composition's content currently ends and spans
						// the full scene width; the level's indents become its paddings.
						body.Top = composition.Scene.Top + composition.ActiveHeight;
						body.Width = composition.Scene.Width;
						body.Height = offsetHeight;
						body.Paddings = new Paddings( this._level.Indents.Left, this._level.Indents.Right, this._level.Indents.Top, this._level.Indents.Bottom );
						body.ResetScene();

						this._state = MeasureState.Layout;
						break;
					}
					
					//  Layout
					case MeasureState.Layout:
					{
						composition.Content.Add( body );
						composition.ActiveHeight += offsetHeight;
						this._state = MeasureState.End;
						break;
					}

					//  End
					case MeasureState.End:
					{
						return MeasureResult.Ok;
					}
				}
			}
		}
		#endregion

		public override void Process( Visitor visitor )
		{
			visitor.Process( this );
			visitor.Exit( this );
		}
		
		public override ElementType Type
		{
			get
			{
				return ElementType.TOCItem;
			}
		}
	}
}
