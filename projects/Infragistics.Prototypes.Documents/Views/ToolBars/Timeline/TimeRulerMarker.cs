/*
 * A templated control with one int property, Time, holding the millisecond offset it marks; the
 * ruler sets Time and Style when creating each marker.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimeRulerMarker : Control
    {
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(int), typeof(TimeRulerMarker), null);

        public TimeRulerMarker()
        {
        }

        public int Time
        {
            get { return (int)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }
    }
}
