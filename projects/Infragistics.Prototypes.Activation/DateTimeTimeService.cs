/*
 * Supplies the live system clock, reading DateTime.Now afresh on each access.
 */
using System;

namespace Infragistics.Prototypes.Activation
{
    public class DateTimeTimeService : ITimeService
    {
        public DateTime CurrentTime
        {
            get { return DateTime.Now; }
        }
    }
}
