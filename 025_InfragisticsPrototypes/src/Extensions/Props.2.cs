/*
 * Attaches a watermark element to a TextBlock so that the watermark's visibility follows the
 * block's own Visibility and its Text. Setting the Watermark attached property runs
 * WatermarkChanged, which finds or creates one private WatermarkBehavior per TextBlock and keeps
 * it in a hidden attached property. The behavior binds its own MyVisibility to the block's
 * Visibility, so each visibility change calls VisibilityUpdated, which rebinds or collapses the
 * current watermark. Replacing the watermark first restores the previous element's hit-testing and
 * visibility.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Provides an attached watermark for text blocks. The watermark element is shown
    /// while the text block is visible and its text is empty, and hidden otherwise.
    /// </summary>
    public static class Props
    {
        private class WatermarkBehavior : FrameworkElement
        {
            #region Constructor

            /// <summary>
            /// The TextBlock whose Visibility and Text drive the watermark; it is fixed for the
            /// life of the behavior.
            /// </summary>
            private readonly TextBlock _baseTextBlock;

            public WatermarkBehavior(TextBlock baseTextBlock)
            {
                _baseTextBlock = baseTextBlock;
                // This binding exists only to get change notifications: each change of the block's
                // Visibility reaches VisibilityChanged and then VisibilityUpdated.
                SetBinding(MyVisibilityProperty, new Binding
                {
                    Source = _baseTextBlock,
                    Path = new PropertyPath("Visibility"),
                });
            }

            #endregion

            #region SetWatermark method

            FrameworkElement _watermarkTextBlock;

            /// <summary>
            /// Hit-test and visibility values the current watermark had before it was attached,
            /// restored when it is replaced or removed.
            /// </summary>
            bool _wasHitTesteable;

            Visibility _originalVisibility;

            public void SetWatermark(FrameworkElement watermark)
            {
                if (_watermarkTextBlock != null)
                {
                    // The binding is cleared before the saved values are written back, so the old
                    // watermark stops following this block.
                    _watermarkTextBlock.ClearValue(UIElement.VisibilityProperty);
                    _watermarkTextBlock.IsHitTestVisible = this._wasHitTesteable;
                    _watermarkTextBlock.Visibility = this._originalVisibility;
                }

                // A null watermark only detaches: the previous element has been restored and there
                // is nothing new to track.
                _watermarkTextBlock = watermark;
                if (_watermarkTextBlock == null)
                {
                    return;
                }

                // State is captured before hit testing is turned off, so a later SetWatermark call
                // can undo the change.
                _wasHitTesteable = _watermarkTextBlock.IsHitTestVisible;
                _originalVisibility = _watermarkTextBlock.Visibility;
                _watermarkTextBlock.IsHitTestVisible = false;

                VisibilityUpdated();
            }

            #endregion

            #region Private properties, events, etc...

            public static readonly DependencyProperty MyVisibilityProperty = DependencyProperty.Register("MyVisibility", typeof(Visibility), typeof(WatermarkBehavior), new PropertyMetadata(new PropertyChangedCallback(VisibilityChanged)));

            static void VisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                ((WatermarkBehavior)d).VisibilityUpdated();
            }

            void VisibilityUpdated()
            {
                if (_watermarkTextBlock == null)
                {
                    return;
                }

                // While the block is visible, the watermark's Visibility is bound to the block's
                // Text through NotVisibilityConverter. A new binding is created on each call.
                if (_baseTextBlock.Visibility == Visibility.Visible)
                {
                    _watermarkTextBlock.SetBinding(UIElement.VisibilityProperty, new Binding
                    {
                        Source = _baseTextBlock,
                        Path = new PropertyPath("Text"),
                        Converter = new NotVisibilityConverter(),
                    });
                }
                else
                {
                    // With the block hidden or collapsed, the binding is removed and the watermark
                    // is collapsed no matter what the text is.
                    _watermarkTextBlock.ClearValue(UIElement.VisibilityProperty);
                    _watermarkTextBlock.Visibility = Visibility.Collapsed;
                }
            }

            #endregion
        }

        // Using a DependencyProperty as the backing store for Watermark.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached("Watermark", typeof(UIElement), typeof(Props), new PropertyMetadata(WatermarkChanged));

        /// <summary>
        /// Private per-element slot holding the WatermarkBehavior, so repeated Watermark changes
        /// reuse one instance and its saved state.
        /// </summary>
        private static readonly DependencyProperty _WatermarkBehaviorProperty = DependencyProperty.RegisterAttached("WatermarkBehavior", typeof(WatermarkBehavior), typeof(Props), null);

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
            // The element must be a TextBlock, and the new value must be a FrameworkElement or
            // null, or these casts throw.
            var watermarkBehavior = (WatermarkBehavior)d.GetValue(_WatermarkBehaviorProperty) ?? new WatermarkBehavior((TextBlock)d);
            watermarkBehavior.SetWatermark((FrameworkElement)e.NewValue);
            d.SetValue(_WatermarkBehaviorProperty, watermarkBehavior);
        }
    }
}
