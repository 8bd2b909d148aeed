// Stands in for the Silverlight Analytics Framework's behaviors assembly: TrackAction, which logs through the "Log" export.
using System.Windows;
using System.Windows.Interactivity;
using Microsoft.WebAnalytics;

namespace Microsoft.WebAnalytics.Behaviors
{
    /// <summary>Logs an event when its trigger fires.</summary>
    public class TrackAction : TriggerAction<FrameworkElement>
    {
        public string Category { get; set; }

        public string EventName { get; set; }

        protected override void Invoke(object parameter)
        {
            new EventLog().Log(new AnalyticsEvent { Category = Category, Name = EventName, ObjectName = AssociatedObject == null ? null : AssociatedObject.Name });
        }
    }
}
