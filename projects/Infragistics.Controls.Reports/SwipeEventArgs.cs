/*
 * Carries the swipe direction that TouchManager reports through its Swipe event.
 */
using System;

namespace Infragistics.Controls.Reports
{
	internal class SwipeEventArgs : EventArgs
	{
		public SwipeEventArgs(SwipeDirection direction)
		{
			Direction = direction;
		}

		public SwipeDirection Direction { get; private set; }
	}
}
