using Microsoft.WebAnalytics;
using System;

namespace Infragistics.Prototypes.Services.Analytics
{
    public class AnalyticsTrackerImpl
    {
        readonly Action<AnalyticsEvent> _log;

        /// <summary>
        /// Defaults to false, so a new tracker drops every event until Enable is called.
        /// </summary>
        bool _isEnabled;

        public AnalyticsTrackerImpl(Action<AnalyticsEvent> log)
        {
            _log = log;
        }

        public void Track(string category, string action)
        {
            Track(category, action, null, null);
        }

        public void Track(string category, string action, string label, int? value)
        {
            // When the log is missing or tracking is disabled, the event is silently dropped.
            if (_log != null && _isEnabled)
            {
                try
                {
                    var log = _log;
                    // The delegate is invoked inside the try, so a failing log can never reach the
                    // caller.
                    if (log != null && _isEnabled)
                        log(new AnalyticsEvent { Category = category, Name = action, ObjectName = label, Value = value });
                    
                }
                catch
                {
                   // Do not allow exceptions in the analytics tracker. Some services actually track errors in other services and an exception in the analytics service could result in an infinite loop.
                }
            }
        }

        public void Enable ()
        {
            _isEnabled = true;
        }
        public void Disable()
        {
            _isEnabled = false;
        }
    }
}
