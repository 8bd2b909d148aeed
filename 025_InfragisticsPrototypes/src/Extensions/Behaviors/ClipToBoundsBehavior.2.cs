using System.Windows;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    /// <summary>
    /// Clips a <see cref="FrameworkElement"/> to its bounds, optionally with rounded corners.
    /// </summary>
    public class ClipToBoundsBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Identifies the <see cref="IsEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ClipToBoundsBehavior), new PropertyMetadata(true, OnIsEnabledChanged));

        /// <summary>
        /// Identifies the <see cref="RadiusX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RadiusXProperty =
            DependencyProperty.Register("RadiusX", typeof(double), typeof(ClipToBoundsBehavior), new PropertyMetadata(0d));

        /// <summary>
        /// Identifies the <see cref="RadiusY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RadiusYProperty =
            DependencyProperty.Register("RadiusY", typeof(double), typeof(ClipToBoundsBehavior), new PropertyMetadata(0d));

        /// <summary>
        /// Gets or sets if clipping should be enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the X radius for the clipping rectangle.
        /// </summary>
        public double RadiusX
        {
            // RadiusX and RadiusY have no change callback. Changing them takes effect only on the
            // next size change or IsEnabled change.
            get { return (double)GetValue(RadiusXProperty); }
            set { SetValue(RadiusXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Y radius for the clipping rectangle.
        /// </summary>
        public double RadiusY
        {
            get { return (double)GetValue(RadiusYProperty); }
            set { SetValue(RadiusYProperty, value); }
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        protected override void OnAttached()
        {
            // No clip is set on attach. The first SizeChanged applies it.
            AssociatedObject.SizeChanged += AssociatedObjectSizeChanged;
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.SizeChanged -= AssociatedObjectSizeChanged;
        }

        /// <summary>
        /// This can run before attach, when UpdateClip returns early.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ClipToBoundsBehavior)d).UpdateClip();
        }

        /// <summary>
        /// Updates the clipping when the size of the associated element changes.
        /// </summary>
        private void AssociatedObjectSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateClip();
        }

        private void UpdateClip()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // Disabling sets Clip to null, which removes any clip on the element, including one
            // set elsewhere. When enabled, a 200×100 element with radii 8 gets a 200×100 clip with
            // corners rounded by 8.
            AssociatedObject.Clip = IsEnabled
                ? new RectangleGeometry
                {
                    Rect = new Rect(0, 0, AssociatedObject.ActualWidth, AssociatedObject.ActualHeight),
                    RadiusX = RadiusX,
                    RadiusY = RadiusY
                }
                : null;
        }
    }
}
