using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// An element that can be rotated and displays text.
    /// </summary>
    public class VerticalTextBlock : ContentControl
    {
        /// <summary>
        /// Identifies the Angle dependency property.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(VerticalTextBlock), new PropertyMetadata(0.0));

        /// <summary>
        /// Initializes a new instance of the <see cref="VerticalTextBlock"/> class.
        /// </summary>
        public VerticalTextBlock()
        {
            // Makes the default style apply. Angle has no change callback here, so it only takes
            // effect through that style's bindings.
            this.DefaultStyleKey = typeof(VerticalTextBlock);
            // Keeps the text out of the tab order.
            this.IsTabStop = false;
        }

        /// <summary>
        /// Gets or sets the angle of rotation.
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }
    }
}
