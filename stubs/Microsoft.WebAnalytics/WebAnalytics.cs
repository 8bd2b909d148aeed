// Stands in for the Silverlight Analytics Framework: AnalyticsEvent, the "Log" export, WebAnalyticsService and PropertyValue.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;

namespace Microsoft.WebAnalytics
{
    public class AnalyticsEvent
    {
        public string Category { get; set; }

        public string Name { get; set; }

        public string ObjectName { get; set; }

        public int? Value { get; set; }
    }

    /// <summary>A service that receives the logged events (the analytics back ends).</summary>
    public interface IAnalyticsService
    {
        void ProcessEvent(AnalyticsEvent analyticsEvent);
    }

    /// <summary>Exports the "Log" action through MEF; what it logs goes to every started WebAnalyticsService.</summary>
    public class EventLog
    {
        internal static event Action<AnalyticsEvent> Logged;

        [Export("Log")]
        public Action<AnalyticsEvent> Log
        {
            get { return e => Logged?.Invoke(e); }
        }
    }

    /// <summary>The application service that hands logged events to its analytics services while it runs.</summary>
    public class WebAnalyticsService : IApplicationService
    {
        public WebAnalyticsService()
        {
            Services = new Collection<IAnalyticsService>();
        }

        public bool IsPageTrackingEnabled { get; set; }

        public Collection<IAnalyticsService> Services { get; private set; }

        public void StartService(ApplicationServiceContext context)
        {
            EventLog.Logged += Dispatch;
        }

        public void StopService()
        {
            EventLog.Logged -= Dispatch;
        }

        private void Dispatch(AnalyticsEvent analyticsEvent)
        {
            foreach (var service in Services) service.ProcessEvent(analyticsEvent);
        }
    }
}

namespace Microsoft.WebAnalytics.Data
{
    public class PropertyValue
    {
        public string PropertyName { get; set; }

        public string Value { get; set; }
    }
}

namespace Google.WebAnalytics
{
    using Microsoft.WebAnalytics;
    using Microsoft.WebAnalytics.Data;

    /// <summary>The Google Analytics back end: keeps the events of the session it would report (no network here).</summary>
    public class GoogleAnalytics : IAnalyticsService
    {
        public GoogleAnalytics()
        {
            CustomVariables = new Collection<PropertyValue>();
            Events = new Collection<AnalyticsEvent>();
        }

        public string WebPropertyId { get; set; }

        public TimeSpan SessionLength { get; set; }

        public Collection<PropertyValue> CustomVariables { get; private set; }

        public Collection<AnalyticsEvent> Events { get; private set; }

        public void ProcessEvent(AnalyticsEvent analyticsEvent)
        {
            Events.Add(analyticsEvent);
        }
    }
}
