/*
 * Wraps a delegate supplied by the caller and turns each tracking call into an AnalyticsEvent,
 * with the label as ObjectName. The delegate is invoked only while the tracker is enabled. A new
 * instance starts disabled, so Enable must be called first, and a null delegate turns every call
 * into a no-op.
 */
using System;
using Microsoft.WebAnalytics;

namespace Infragistics.Prototypes.Services.Analytics
{
    public class AnalyticsTrackerImpl
    {
        private readonly Action<AnalyticsEvent> _log;
        private bool _isEnabled;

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
            if (_log == null || _isEnabled == false)
            {
                return;
            }
            try
            {
                if (_log == null || _isEnabled == false)
                {
                    return;
                }

                AnalyticsEvent e = new AnalyticsEvent();
                e.Category = category;
                e.Name = action;
                e.ObjectName = label;
                e.Value = value;
                // Any exception from building the event or from the delegate is swallowed, so a
                // failing sink never reaches the code that tracked the event.
                _log(e);
            }
            catch
            {
            }
        }

        public void Enable()
        {
            _isEnabled = true;
        }

        public void Disable()
        {
            _isEnabled = false;
        }
    }
}
