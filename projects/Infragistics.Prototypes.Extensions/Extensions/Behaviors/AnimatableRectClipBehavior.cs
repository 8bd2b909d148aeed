using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    /// <summary>
    /// Clips a <see cref="FrameworkElement"/> to an animatable width.
    /// </summary>
    public class AnimatableRectClipBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Identifies the <see cref="WidthClipping"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WidthClippingProperty =
            DependencyProperty.Register("WidthClipping", typeof (double), typeof (AnimatableRectClipBehavior), 
                new PropertyMetadata(WidthClippingChanged));

        /// <summary>
        /// Gets or sets the behavior's WidthClipping ;property.  This is a dependency property.
        /// </summary>
        public double WidthClipping
        {
            // Animations and bindings set the value without this setter. WidthClippingChanged
            // covers those cases.
            get { return (double)GetValue(WidthClippingProperty); }
            set 
            { 
                SetValue(WidthClippingProperty, value); 
                UpdateWidthClipping();
            }
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>Override this to hook up functionality to the AssociatedObject.</remarks>
        protected override void OnAttached()
        {
            // The clip is applied once on attach. Size changes then refresh it with the new
            // height.
            UpdateWidthClipping();
            AssociatedObject.SizeChanged += AssociatedObjectSizeChanged;
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        /// <remarks>Override this to unhook functionality from the AssociatedObject.</remarks>
        protected override void OnDetaching()
        {
            AssociatedObject.SizeChanged -= AssociatedObjectSizeChanged;
        }

        void AssociatedObjectSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateWidthClipping();
        }

        void UpdateWidthClipping()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // The clip is left-aligned and spans the full height. With WidthClipping 120 and
            // height 40, a 120×40 strip stays visible. The default width of 0 hides everything,
            // and Rect throws on a negative width.
            AssociatedObject.Clip = new RectangleGeometry
                {
                    Rect = new Rect(0, 0, WidthClipping, AssociatedObject.ActualHeight)
                };
        }

        private static void WidthClippingChanged(DependencyObject animatableRect, DependencyPropertyChangedEventArgs args)
        {
            // The callback can fire before the behavior is attached. OnAttached applies the value
            // then.
            var element = ((AnimatableRectClipBehavior)animatableRect).AssociatedObject;
            if (element == null)
            {
                return;
            }

            // The new value is used directly, since the property may not yet report it during the
            // callback.
            element.Clip = new RectangleGeometry { Rect = new Rect(0, 0, (double)args.NewValue, element.ActualHeight) };
        }
    }
}
