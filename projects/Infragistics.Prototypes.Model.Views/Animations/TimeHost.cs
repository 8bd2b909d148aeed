/*
 * Supplies the current time for animations in ticks. It reads a function installed with Configure,
 * or the UTC system clock when none is set.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    public static class TimeHost
    {
        /// <summary>
        /// This is null until Configure is called, and passing null to Configure restores the
        /// system clock.
        /// </summary>
        private static Func<long> _GetCurrentTicks;
        
        public static long CurrentTicks
        {
            get
            {
                if( _GetCurrentTicks != null )
                {
                    return _GetCurrentTicks();
                }

                return DateTime.UtcNow.Ticks;
            }
        }
        
        public static long CurrentMilliseconds
        {
            get
            {
                // 10,000 ticks per millisecond
                return TimeHost.CurrentTicks / 10000;
            }
        }

        public static void Configure( Func<long> getCurrentTicks )
        {
            _GetCurrentTicks = getCurrentTicks;
        }
    }
}
