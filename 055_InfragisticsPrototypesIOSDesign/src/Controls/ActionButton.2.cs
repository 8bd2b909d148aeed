/*
 * Adds a TopBorderBrush dependency property, null by default, to the standard button so its
 * template can bind a separate brush for the top edge.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	public class ActionButton : System.Windows.Controls.Button
	{
		public static readonly DependencyProperty TopBorderBrushProperty = DependencyProperty.Register("TopBorderBrush", typeof(Brush), typeof(ActionButton), new PropertyMetadata(null));

		public Brush TopBorderBrush
		{
			get { return (Brush)GetValue(TopBorderBrushProperty); }
			set { SetValue(TopBorderBrushProperty, value); }
		}

	}
}
