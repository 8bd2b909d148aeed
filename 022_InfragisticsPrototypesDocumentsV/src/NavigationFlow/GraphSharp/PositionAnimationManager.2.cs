/*
 * Moves each vertex's screen from its current position to a target point over a fixed number of
 * rendered frames, then calls a callback. Animate computes one per-frame step per vertex and hooks
 * CompositionTarget.Rendering. Each frame before the last moves every screen by its step. The
 * frame equal to the duration places every screen exactly on its target. The next frame unhooks
 * the handler and runs the callback.
 */
namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;

	public class PositionAnimationManager
	{
		private readonly List<IDictionary<PocVertex, Point>> _values;

		private int _ticksDuration;

		private int _ticksCount;

		private Action _callback;

		private Dictionary<PocVertex, Point> _deltas;

		public PositionAnimationManager( List<IDictionary<PocVertex, Point>> values )
		{
			this._values = values;
		}

		public void Animate( int ticksDuration, Action callback )
		{
			this._ticksDuration = ticksDuration;
			this._ticksCount = 0;

			this._callback = callback;

			// Add throws if a vertex appears twice, so each vertex may occur in only one of the
			// dictionaries.
			this._deltas = new Dictionary<PocVertex, Point>( );

			foreach ( var item in this._values )
			{
				foreach ( var kv in item )
				{

					var to = kv.Value;
					// Example: X 0 to 100 over 10 ticks gives a step of 10. The screen moves by 10
					// on ticks 1 to 9, reaching 90, and then snaps to 100 on tick 10.
					var deltaX = ( to.X - kv.Key.Screen.X ) / this._ticksDuration;
					var deltaY = ( kv.Value.Y - kv.Key.Screen.Y ) / this._ticksDuration;

					this._deltas.Add( kv.Key, new Point( deltaX, deltaY ) );
				}
			}

			CompositionTarget.Rendering += this.OnCompositionTargetRendering;
		}

		private void OnCompositionTargetRendering( object sender, EventArgs e )
		{
			this._ticksCount++;

			// last frame: move to the target positions
			if ( this._ticksCount == this._ticksDuration )
			{
				foreach ( var dictionary in this._values )
				{
					foreach ( var kv in dictionary )
					{
						// Steps are cut to whole numbers, so a step of 3.5 moves only 3 each
						// frame; this exact placement removes the drift.
						kv.Key.Screen.TranslateTo( ( int )kv.Value.X, ( int )kv.Value.Y );
					}
				}

				return;
			}

			// animation finished
			if ( this._ticksCount > this._ticksDuration )
			{
				CompositionTarget.Rendering -= this.OnCompositionTargetRendering;

				this._callback( );

				return;
			}

			// n frame in the middle (0 and n)
			foreach ( var kv in this._deltas )
			{
				kv.Key.Screen.Translate( ( int )kv.Value.X, ( int )kv.Value.Y );
			}
		}
	}
}
