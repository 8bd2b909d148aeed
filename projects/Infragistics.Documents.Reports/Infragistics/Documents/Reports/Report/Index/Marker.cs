/*
 * Measures and places one index letter heading. The heading's height is the alphabet style's font
 * height plus the alphabet's top and bottom indents. Measuring runs as a state machine whose
 * position is kept in _state between calls. In Normal mode it first checks that the remaining page
 * height fits the heading. If it does not, it returns BreakBefore and resumes at FreshBreak on the
 * next call. Once the heading fits, it creates a MarkerArea spanning the scene width, adds it to
 * the composition and advances ActiveHeight. Process hands the marker to a visitor.
 */
using System;
using System.Windows;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Index;

namespace Infragistics.Documents.Reports.Report.Index
{
	/// <summary>
	/// Represents a marker - a letter witch will be a header for the titles
	/// with the same first letter.
	/// This type is used internaly by the formatter.
	/// </summary>
	internal class Marker : Element
	{
		private Index _index;
		private char _letter;

		public Marker( Report report, Index index, char letter ): base( report )
		{
			_index = index;
			_letter = letter;
		}

		public Index Index
		{
			get
			{
				return _index;
			}
		}

		public char Letter
		{
			get
			{
				return _letter;
			}
		}


		public override Documents.Reports.Report.MeasureResult Measure( Infragistics.Documents.Reports.Report.Projection.Composition composition,
			Infragistics.Documents.Reports.Graphics.IGraphics graphics, MeasureMode mode )
		{
			//	Initializing
			MarkerArea area = null;
			
			graphics.Font = _index.Alphabet.Style.Font;
			// For example, a font height of 12 with a top indent of 2 and a bottom indent of 3
			// gives a heading height of 17.
			float height = graphics.FontMetrics.Height + _index.Alphabet.Indents.Top + _index.Alphabet.Indents.Bottom;

			while ( true )
			{
				switch ( _state )
				{
						//	Initialize
					case MeasureState.Start:
						_freshBreak = false;

						switch ( mode )
						{
							//	Normal
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;

							//	Flush
							case MeasureMode.Flush:								
							// Flush and MasterFlush skip the fit check. They create the area
							// whenever any residual height remains, and otherwise end without
							// adding anything.
							case MeasureMode.MasterFlush:
								if ( composition.ResidualHeight > 0 )
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;
						}
						break;

						//	Initialize
					case MeasureState.FreshBreak:
						// Reached on the call that follows a BreakBefore. It records that
						// measuring resumes after a break, then routes by mode the same way Start
						// does.
						_freshBreak = true;

						switch ( mode )
						{
							//	Normal
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;

							//	Flush
							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
								if ( composition.ResidualHeight > 0 )
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;
						}
						break;

						// CheckOffset
					case MeasureState.CheckOffset:
						// When less height remains than the heading needs, ask for a break before
						// this element. Setting FreshBreak makes the next call retry the
						// measurement.
						if ( composition.ResidualHeight < height )
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}

						_state = MeasureState.Create;
						break;

						//	Create
					case MeasureState.Create:
						area = new MarkerArea( this );
						area.Parent = composition;

						area.Left = composition.Scene.Left;
						area.Top = composition.Scene.Top + composition.ActiveHeight;

						area.Width = composition.Scene.Width;
						area.Height = height;

						area.Paddings = new Paddings( _index.Alphabet.Indents.Left, _index.Alphabet.Indents.Right, _index.Alphabet.Indents.Top, _index.Alphabet.Indents.Bottom );
						area.ResetScene();
						_state = MeasureState.Layout;
						break;

						// Layout
					case MeasureState.Layout:
						composition.Content.Add( area );
						// Advancing ActiveHeight makes the next element's Top begin just below
						// this heading.
						composition.ActiveHeight += height;

						_state = MeasureState.End;
						break;

					case MeasureState.End:
						return MeasureResult.Ok;
				} // switch
			} // while
		}
	
		/// <summary>
		/// Processes the element with a specific visotr.
		/// </summary>
		/// <param name="visitor"></param>
		public override void Process( Visitor visitor )
		{
			visitor.Process( this );
			visitor.Exit( this );
		}

		/// <summary>
		/// Gets the type of the element.
		/// </summary>
		public override ElementType Type
		{
			get
			{
				return ElementType.IndexMarker;
			}
		}
	}
}
