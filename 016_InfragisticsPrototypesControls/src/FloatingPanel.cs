using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// A popup whose content floats below the element given as RelativeToX (for example the
    /// button that opened it). Elements inside it find it with GetFloatingPanel.
    /// </summary>
    public class FloatingPanel : Popup
    {
        public static readonly DependencyProperty RelativeToXProperty =
            DependencyProperty.Register("RelativeToX", typeof(FrameworkElement), typeof(FloatingPanel), new PropertyMetadata(null, OnRelativeToXChanged));

        public FrameworkElement RelativeToX
        {
            get { return (FrameworkElement)GetValue(RelativeToXProperty); }
            set { SetValue(RelativeToXProperty, value); }
        }

        private static void OnRelativeToXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = (FloatingPanel)d;
            panel.PlacementTarget = (UIElement)e.NewValue;
            panel.Placement = PlacementMode.Bottom;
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
