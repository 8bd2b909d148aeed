using System;
using System.Windows;

namespace Infragistics.Controls
{
	/// <summary>
	/// Provides data for flick events.
	/// </summary>
	internal class FlickEventArgs : TouchHandleableEventArgs
	{
		/// <summary>
		/// Instantiate a new instance of the <see cref="FlickEventArgs"/> class
		/// </summary>
		/// <param name="element">The element that the gesture occurred on</param>
		/// <param name="xVelocity">The horizontal velocity of the flick</param>
		/// <param name="yVelocity">The vertical velocity of the flick</param>
        public FlickEventArgs(UIElement element, double xVelocity, double yVelocity)
		{
			this.Element = element;
			this.XVelocity = xVelocity;
			this.YVelocity = yVelocity;
		}

		/// <summary>
		/// The element that the gesture occurred on.
		/// </summary>
		public UIElement Element
		{
			get;
			protected set;
		}

		/// <summary>
		/// The horizontal velocity of the flick
		/// </summary>
		public double XVelocity
		{
			get;
			protected set;
		}

		/// <summary>
		/// The vertical velocity of the flick.
		/// </summary>
		public double YVelocity
		{
			get;
			protected set;
		}
	}

	/// <summary>
	/// Point holds the tap position as given by the caller; no coordinate conversion is done here.
	/// </summary>
	internal class TapEventArgs : TouchHandleableEventArgs
	{
		public TapEventArgs(Point p, UIElement element)
		{
			this.Point = p;
			this.Element = element;
		}

		public Point Point
		{
			get;
			protected set;
		}

		public UIElement Element
		{
			get;
			protected set;
		}
	}

    /// <summary>
    /// Unlike the gesture args, this derives from EventArgs directly, so a state change cannot be
    /// marked handled.
    /// </summary>
    internal class StateChangedEventArgs : System.EventArgs
	{
		public StateChangedEventArgs(TouchState newState, TouchState oldState)
		{
			this.NewState = newState;
			this.OldState = oldState;
		}

		/// <summary>
		/// Private setters make both states fixed once constructed, so handlers always see the pair
		/// passed in.
		/// </summary>
		public TouchState NewState { private set; get; }
		public TouchState OldState { private set; get; }
	}
	
	internal class PanEventArgs : TouchHandleableEventArgs
	{
        public PanEventArgs(Point p)
		{
			this.DeltaPoint = p;
		}

		/// <summary>
		/// DeltaPoint is an offset, not a position; its X and Y are change amounts and may be
		/// negative.
		/// </summary>
		public Point DeltaPoint { protected set; get; }
	}

    /// <summary>
    /// Handled starts false and is never set by these classes; a handler sets it to mark the
    /// gesture as consumed, and the raiser must read it after invoking handlers for it to have
    /// effect.
    /// </summary>
    internal abstract class TouchHandleableEventArgs : EventArgs
    {
        protected TouchHandleableEventArgs()
        {

        }

        /// <summary>
        /// Gets or sets whether the event was handled.
        /// </summary>
        public bool Handled { get; set; }
    }
}
