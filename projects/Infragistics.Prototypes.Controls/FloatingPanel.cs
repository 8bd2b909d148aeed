using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// A popup whose content floats below the element given as RelativeToY (for example the
    /// button that opened it, or the item it tells about), aligned on the left with the element
    /// given as RelativeToX; either one alone places it below that element. Elements inside it
    /// find it with GetFloatingPanel.
    /// </summary>
    public class FloatingPanel : Popup
    {
        public static readonly DependencyProperty RelativeToXProperty =
            DependencyProperty.Register("RelativeToX", typeof(FrameworkElement), typeof(FloatingPanel), new PropertyMetadata(null, OnRelativeToChanged));

        public static readonly DependencyProperty RelativeToYProperty =
            DependencyProperty.Register("RelativeToY", typeof(FrameworkElement), typeof(FloatingPanel), new PropertyMetadata(null, OnRelativeToChanged));

        public FrameworkElement RelativeToX
        {
            get { return (FrameworkElement)GetValue(RelativeToXProperty); }
            set { SetValue(RelativeToXProperty, value); }
        }

        public FrameworkElement RelativeToY
        {
            get { return (FrameworkElement)GetValue(RelativeToYProperty); }
            set { SetValue(RelativeToYProperty, value); }
        }

        private static void OnRelativeToChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = (FloatingPanel)d;
            FrameworkElement x = panel.RelativeToX ?? panel.RelativeToY;
            FrameworkElement y = panel.RelativeToY ?? panel.RelativeToX;
            panel.PlacementTarget = x;
            if (x == y || x == null || !x.IsAncestorOf(y) && !y.IsAncestorOf(x))
            {
                panel.Placement = PlacementMode.Bottom;
                panel.VerticalOffset = 0;
                return;
            }

            // Placed at the top left of RelativeToX, moved down to the bottom of RelativeToY.
            panel.Placement = PlacementMode.Relative;
            panel.VerticalOffset = y.TransformToVisual(x).Transform(new Point(0, y.ActualHeight)).Y;
        }

        /// <summary>
        /// Returns the panel that holds the element, or null when it is in none.
        /// </summary>
        public static FloatingPanel GetFloatingPanel(FrameworkElement element)
        {
            // The logical parent leads from the content to the popup; the visual parent leads out of templates.
            DependencyObject current = element;
            while (current != null && !(current is FloatingPanel))
            {
                current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null);
            }
            return (FloatingPanel)current;
        }
    }
}
