/*
 * Lets an items control choose horizontal or vertical stacking. On the first item container it
 * prepares, it looks up a StackPanel through FindVisualChildByType and binds that panel's
 * Orientation to the group's Orientation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Prototypes.Controls
{
	public class CustomOptionGroup : ItemsControl
	{
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(CustomOptionGroup), null);

		private StackPanel _panel;

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			// Searched until found; if no panel turns up yet, the next container preparation tries
			// again.
			if(_panel == null)
			{
				_panel = this.FindVisualChildByType<StackPanel>(null, false);
				if (_panel != null)
				{
					_panel.Orientation = Orientation;
					_panel.SetBinding(StackPanel.OrientationProperty, new Binding("Orientation") { Source = this });
				}
			}
		}
	}
}
