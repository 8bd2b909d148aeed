using System;
using System.Windows;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Represents a element that is used internally by the formatting engine. 
	/// </summary>
	internal class Dummy : Element
	{
        /// <summary>
        /// Initializes a new instance of the Dummy class.
        /// </summary>
        /// <param name="report"></param>
		public Dummy( Report report )
			:
			base( report )
		{
		}
	
		/// <summary>
		/// Performs a measuring to get the metrics of the element.
		/// </summary>
		/// <param name="composition"></param>
		/// <param name="graphics"></param>
		/// <param name="mode"></param>
		/// <returns></returns>
		public override MeasureResult Measure( Infragistics.Documents.Reports.Report.Projection.Composition composition,
			Infragistics.Documents.Reports.Graphics.IGraphics graphics, MeasureMode mode ) 
		{
			//	Initializing
			Projection.Area outer = null;
		
			// Each pass through the loop runs one state; the loop only leaves on End or on a break
			// result, so a state that never moves on to End would spin forever.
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
								_state = MeasureState.Create;
								break;

							//	Flush
							case MeasureMode.Flush:
								// On flush the placeholder area is added only while the
								// composition still has height left; with zero or negative
								// residual height nothing is added.
								if ( composition.ResidualHeight > 0 )
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;

							//	Master Flush
							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}
						break;

						//	Create
					case MeasureState.Create:
						// The area is marked fake and gets no width or height, so it takes a place
						// in the content without drawing anything.
						outer = new Projection.Area();
						outer.Parent = composition;
						outer.Fake = true;

						outer.Left = composition.Scene.Left;
						// Placed right under the content already laid out, at the scene top plus
						// the active height.
						outer.Top = composition.Scene.Top + composition.ActiveHeight;
					
						outer.ResetScene();
						_state = MeasureState.Layout;
						break;

						// Layout
					case MeasureState.Layout:
						// ActiveHeight is not advanced here, so the placeholder adds no height to
						// the composition.
						composition.Content.Add( outer );					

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
				return ElementType.Dummy;
			}
		}
	}
}
