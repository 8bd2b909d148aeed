/*
 * Invisible, stretched, non-hit-testable element that copies the rendered size of an observed
 * element into the bindable RealWidth and RealHeight properties. Element defaults to the sizer
 * itself. Changing it moves the SizeChanged subscription from the old element to the new one, and
 * null on either side stands for the sizer. The sizes are written only when SizeChanged fires, so
 * both properties read 0 until the first layout.
 */
using System.Windows;

namespace Infragistics.Prototypes.Extensions
{
    public class Sizer : FrameworkElement
    {
        public Sizer()
        {
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            IsHitTestVisible = false;

            // This raises OnElementChanged with an old value of null, which maps to the sizer, so
            // UpdateElement(this, this) removes and then re-adds the handler, leaving exactly one
            // subscription to its own size.
            Element = this;
        }

        /// <summary>
        /// Publicly settable, but any value set is overwritten at the observed element's next size
        /// change.
        /// </summary>
        public static readonly DependencyProperty RealHeightProperty = DependencyProperty.Register(
            "RealHeight", typeof (double), typeof (Sizer), new PropertyMetadata(0d));
        /// <summary>
        /// Gets or sets the same as <see cref="FrameworkElement.ActualHeight"/> for the value of <see cref="Element"/>
        /// </summary>
        public double RealHeight
        {
            get { return (double) GetValue(RealHeightProperty); }
            set { SetValue(RealHeightProperty, value); }
        }

        public static readonly DependencyProperty RealWidthProperty = DependencyProperty.Register(
            "RealWidth", typeof (double), typeof (Sizer), new PropertyMetadata(0d));
        /// <summary>
        /// Gets or sets the same as <see cref="FrameworkElement.ActualWidth"/> for the value of <see cref="Element"/>
        /// </summary>
        public double RealWidth
        {
            get { return (double) GetValue(RealWidthProperty); }
            set { SetValue(RealWidthProperty, value); }
        }

        public static readonly DependencyProperty ElementProperty = DependencyProperty.Register(
            "Element", typeof (FrameworkElement), typeof (Sizer), new PropertyMetadata(null, OnElementChanged));
        /// <summary>
        /// Gets or sets the <see cref="FrameworkElement"/> whose size will been observed. 
        /// Defaults to itself.
        /// </summary>
        public FrameworkElement Element
        {
            get { return (FrameworkElement) GetValue(ElementProperty); }
            set { SetValue(ElementProperty, value); }
        }

        private static void OnElementChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var sizer = (Sizer)sender;
            // Null maps to the sizer, so clearing Element goes back to observing the sizer rather
            // than observing nothing.
            sizer.UpdateElement((FrameworkElement)e.OldValue ?? sizer, (FrameworkElement)e.NewValue ?? sizer);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The size comes from the event's NewSize rather than from a later read of ActualWidth
            // and ActualHeight.
            UpdateSize(e.NewSize);
        }

        private void UpdateSize(Size size)
        {
            RealHeight = size.Height;
            RealWidth = size.Width;
        }

        private void UpdateElement(FrameworkElement oldElement, FrameworkElement newElement)
        {
            if (oldElement != null)
                oldElement.SizeChanged -= OnSizeChanged;

            if (newElement != null)
                newElement.SizeChanged += OnSizeChanged;
        } 
    }
}
