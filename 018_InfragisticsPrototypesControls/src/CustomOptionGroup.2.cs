using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Control to arrange option buttons.
    /// </summary>
    public class CustomOptionGroup : ItemsControl
    {
        /// <summary>
        /// The dependency property to choose the arrangement direction.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(CustomOptionGroup), null);

        private StackPanel _panel;

        /// <summary>
        /// Gets or sets the direction of the arrangement. Default is <see cref="System.Windows.Controls.Orientation.Vertical"/>.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        /// <summary>
        /// Prepares the container.
        /// </summary>
        /// <param name="element">Container.</param>
        /// <param name="item">Item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            // The items panel exists only once containers are being generated, so it is looked up
            // here. When it is not found, the search repeats with the next container. Only a
            // StackPanel panel is supported.
            if (_panel == null)
            {
                _panel = this.FindVisualChildByType<StackPanel>();
                if (_panel != null)
                {
                    // The current value is copied first, then the binding keeps later Orientation
                    // changes in step. With no metadata the default is Vertical, the first enum
                    // value.
                    _panel.Orientation = Orientation;
                    _panel.SetBinding(StackPanel.OrientationProperty, new Binding("Orientation")
                        {
                            Source = this
                        });
                }
            }
        }
    }
}
