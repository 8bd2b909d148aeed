/*
 * Global clock for animations. A delegate set through Configure supplies the current ticks; when
 * none is set, UTC clock ticks are used. CurrentMilliseconds divides the tick count by the number
 * of ticks per millisecond.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Animations
{
	public static class TimeHost
	{
		#region Private Members

		private static Func<long> _GetCurrentTicks;

		#endregion

		#region Configuration

		public static void Configure(Func<long> getCurrentTicks)
		{
			_GetCurrentTicks = getCurrentTicks;
		}

		#endregion

		public static long CurrentTicks
		{
			get
			{
				if (_GetCurrentTicks != null)
					return _GetCurrentTicks();
				return DateTime.UtcNow.Ticks;
			}
		}

		public static long CurrentMilliseconds
		{
			get { return CurrentTicks/TimeSpan.FromMilliseconds(1.0).Ticks; }
		}
	}
}
