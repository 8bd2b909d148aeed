/*
 * A list box that, while the pointer is over a TimelineActionBar whose DurationMilliseconds is 0,
 * turns off its own hit testing so that the bar receives input. Hit testing comes back at once if
 * the hotspot check fails, or later when the hotspot reports that the pointer left.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline {
	using System.Linq;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using Infragistics.Prototypes.Extensions.Behaviors;

	public class TimeIntervalsManagedListBox : ListBox {
		protected override void OnMouseMove(MouseEventArgs e) {
			var actionBar = VisualTreeHelper.
					FindElementsInHostCoordinates(e.GetPosition(null), null).
					OfType<TimelineActionBar>().
					FirstOrDefault();

			if(actionBar != null && actionBar.DurationMilliseconds == 0) {
				var hotspot = new HotspotBehavior();
				hotspot.Attach(actionBar);

				IsHitTestVisible = false;

				if(hotspot.CheckMouseOver(e)) {
					hotspot.HotspotLeave += (sender, ev) => {
						IsHitTestVisible = true;
						hotspot.Detach();
					};
				} else {
					IsHitTestVisible = true;
				}
			}

			base.OnMouseMove(e);
		}
	}
}
