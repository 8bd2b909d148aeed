/*
 * Lets a watermark element be attached to another element through the Watermark attached property.
 * Setting it creates or reuses a hidden WatermarkBehavior, stored in a private attached property
 * on that element. The behavior saves the watermark's hit-test and visibility state. While the
 * base element is visible, it keeps the watermark's visibility tied to the base element's Text
 * through NotVisibilityConverter, and otherwise keeps the watermark collapsed.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System;

namespace Infragistics.Prototypes.Extensions
{
    public static class Props
    {
        private static readonly DependencyProperty _WatermarkBehaviorProperty = DependencyProperty.RegisterAttached("WatermarkBehavior", typeof(WatermarkBehavior), typeof(Props), null);

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached("Watermark", typeof(UIElement), typeof(Props),
            new PropertyMetadata(WatermarkChanged));

        public static UIElement GetWatermark(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(WatermarkProperty);
        }

        public static void SetWatermark(DependencyObject obj, TextBlock value)
        {
            obj.SetValue(WatermarkProperty, value);
        }

        private static void WatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            // Reusing the stored behavior keeps one behavior per element, so setting a new
            // watermark restores the old one before taking over. d must be a UIElement and the new
            // value a FrameworkElement or null, or the casts throw.
            var behavior = (WatermarkBehavior)d.GetValue(Props._WatermarkBehaviorProperty) ?? new WatermarkBehavior((UIElement)d);
            behavior.SetWatermark((FrameworkElement)e.NewValue);
            d.SetValue(Props._WatermarkBehaviorProperty, behavior);
        }

        #region Nested type: WatermarkBehavior

        private class WatermarkBehavior : FrameworkElement
        {
            public static readonly DependencyProperty MyVisibilityProperty = DependencyProperty.Register(
                "MyVisibility", typeof(Visibility), typeof(WatermarkBehavior), new PropertyMetadata(VisibilityChanged));

            private readonly UIElement _baseElement;

            private Visibility _originalVisibility;

            private FrameworkElement _watermarkTextBlock;

            private bool _wasHitTesteable;

            public WatermarkBehavior(UIElement baseElement)
            {
                this._baseElement = baseElement;

                // Binding MyVisibility to the base element's Visibility makes VisibilityChanged
                // run whenever that visibility changes.
                this.SetBinding(MyVisibilityProperty, new Binding("Visibility") { Source = this._baseElement });
            }

            public void SetWatermark(FrameworkElement watermark)
            {
                // The binding is cleared before the saved values are put back, so the previous
                // watermark returns to the state it had before it was attached.
                if (this._watermarkTextBlock != null)
                {
                    this._watermarkTextBlock.ClearValue(VisibilityProperty);

                    this._watermarkTextBlock.IsHitTestVisible = this._wasHitTesteable;
                    this._watermarkTextBlock.Visibility = this._originalVisibility;
                }

                this._watermarkTextBlock = watermark;
                if (this._watermarkTextBlock == null)
                {
                    // A null watermark only detaches the old one.
                    return;
                }

                this._wasHitTesteable = this._watermarkTextBlock.IsHitTestVisible;
                this._originalVisibility = this._watermarkTextBlock.Visibility;

                // Hit testing is turned off so the watermark takes no mouse input.
                this._watermarkTextBlock.IsHitTestVisible = false;
                this.VisibilityUpdated();
            }

            private static void VisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                ((WatermarkBehavior)d).VisibilityUpdated();
            }

            private void VisibilityUpdated()
            {
                if (this._watermarkTextBlock == null)
                {
                    return;
                }
                if (this._baseElement.Visibility == Visibility.Visible)
                {
                    this._watermarkTextBlock.SetBinding(
                        VisibilityProperty,
                        new Binding("Text")
                        {
                            Source = this._baseElement,
                            Converter = new NotVisibilityConverter()
                        });
                }
                else
                {
                    // ClearValue removes the Text binding so the binding does not override the
                    // collapsed value set next.
                    this._watermarkTextBlock.ClearValue(VisibilityProperty);
                    this._watermarkTextBlock.Visibility = Visibility.Collapsed;
                }
            }
        }

        #endregion
    }
}
