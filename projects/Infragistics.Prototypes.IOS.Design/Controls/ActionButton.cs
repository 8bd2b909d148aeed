/*
 * A WPF button with one extra bindable brush property, TopBorderBrush, that defaults to null; this
 * class never reads it itself.
 */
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
