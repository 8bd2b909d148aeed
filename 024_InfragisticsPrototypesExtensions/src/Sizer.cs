/*
 * FrameworkElement that copies an element's current size into the bindable RealHeight and
 * RealWidth properties. It tracks itself by default: the constructor assigns Element = this, and
 * OnElementChanged moves the SizeChanged handler from the old element to the new one. Both values
 * stay 0 until the first SizeChanged arrives.
 */
using System.Windows;

// ReSharper disable CheckNamespace
namespace Infragistics.Prototypes.Extensions
// ReSharper restore CheckNamespace
{
    public class Sizer : FrameworkElement
    {
        public Sizer()
        {
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            // Stretching fills the available slot, and with hit testing off the sizer never takes
            // input.
            this.IsHitTestVisible = false;

            // Triggers OnElementChanged with OldValue null, which becomes this, so the handler is
            // attached to the sizer's own SizeChanged.
            Element = this;
        }

        public static readonly DependencyProperty RealHeightProperty =
            DependencyProperty.Register("RealHeight", typeof(double), typeof(Sizer), new PropertyMetadata(0.0));

        public double RealHeight
        {
            get { return (double)GetValue(RealHeightProperty); }
            set { SetValue(RealHeightProperty, value); }
        }

        public static readonly DependencyProperty RealWidthProperty =
            DependencyProperty.Register("RealWidth", typeof(double), typeof(Sizer), new PropertyMetadata(0.0));

        public double RealWidth
        {
            get { return (double)GetValue(RealWidthProperty); }
            set { SetValue(RealWidthProperty, value); }
        }

        public static readonly DependencyProperty ElementProperty =
            DependencyProperty.Register("Element", typeof(FrameworkElement), typeof(Sizer), new PropertyMetadata(null, OnElementChanged));

        public FrameworkElement Element
        {
            get { return (FrameworkElement)GetValue(ElementProperty); }
            set { SetValue(ElementProperty, value); }
        }

        private static void OnElementChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var obj = (Sizer)sender;
            // A null on either side is replaced by the sizer, so setting Element to null unhooks
            // the old element and goes back to tracking the sizer itself.
            obj.UpdateElement((FrameworkElement)(e.OldValue ?? obj), (FrameworkElement)(e.NewValue ?? obj));
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSize(e.NewSize);
        }

        private void UpdateSize(Size size)
        {
            RealHeight = size.Height;
            RealWidth = size.Width;
        }

        private void UpdateElement(FrameworkElement oldElement, FrameworkElement newElement)
        {
            if(oldElement != null)
            {
                oldElement.SizeChanged -= OnSizeChanged;
            }

            if(newElement != null)
            {
                newElement.SizeChanged += OnSizeChanged;
            }
        }
    }
}
