/*
 * A style-only control; its default style key selects the theme style defined for this type.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline {
	public class TimelineActionBarTooltip : Control {
		public TimelineActionBarTooltip() {
			DefaultStyleKey = typeof(TimelineActionBarTooltip);
		}
	}
}
