/*
 * Supplies a clock frozen at construction time that moves only when AddDays shifts it. For
 * example, AddDays(31) puts a 30-day trial started at construction past its end.
 */
using System;

namespace Infragistics.Prototypes.Activation
{
    public class TimeService : ITimeService
    {
        private DateTime _currentDateTime;

        public TimeService()
        {
            this._currentDateTime = DateTime.Now;
        }

        public DateTime CurrentTime
        {
            get
            {
                return _currentDateTime;
            }
        }

        public void AddDays(int i)
        {
            _currentDateTime = _currentDateTime.AddDays(i);
        }
    }
}
