/*
 * Attached Watermark property that ties a separate element's visibility to a host element's Text.
 * Setting it creates or reuses a private WatermarkBehavior, stores it on the host in a hidden
 * attached property, and hands it the new element. The behavior turns off the watermark's hit
 * testing. While the host is visible, it binds the watermark's Visibility to the host's Text
 * through NotVisibilityConverter, and otherwise collapses the watermark. It reruns that choice
 * whenever the host's Visibility changes. Replacing or clearing the watermark restores the old
 * element's hit testing and Visibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Prototypes.Extensions
{
    public static class Props
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached(
            "Watermark",
            typeof(UIElement), typeof(Props), new PropertyMetadata(WatermarkChanged));

        public static UIElement GetWatermark(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(WatermarkProperty);
        }

        public static void SetWatermark(DependencyObject obj, TextBlock value)
        {
            obj.SetValue(WatermarkProperty, value);
        }

        private static readonly DependencyProperty _WatermarkBehaviorProperty = DependencyProperty.RegisterAttached(
            "WatermarkBehavior",
            typeof (WatermarkBehavior), typeof (Props), null);

        private static void WatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Reusing the stored behavior means a second assignment swaps watermarks on one
            // instance instead of adding another set of bindings.
            var beh = (WatermarkBehavior)d.GetValue(_WatermarkBehaviorProperty) ?? new WatermarkBehavior((UIElement)d);

            beh.SetWatermark((FrameworkElement)e.NewValue);

            // Stored after SetWatermark so the next change finds this same instance.
            d.SetValue(_WatermarkBehaviorProperty, beh);
        }

		private class WatermarkBehavior : FrameworkElement
		{
			/// <summary>
			/// Bound to the host's Visibility in the constructor; its change callback is how host
			/// visibility changes reach VisibilityUpdated.
			/// </summary>
			public static readonly DependencyProperty MyVisibilityProperty = DependencyProperty.Register(
				"MyVisibility",
				typeof(Visibility), typeof(WatermarkBehavior), new PropertyMetadata(VisibilityChanged));

			private readonly UIElement _baseElement;
			private FrameworkElement _watermarkTextBlock;
			private bool _wasHitTesteable;

			public WatermarkBehavior(UIElement baseElement)
			{
				this._baseElement = baseElement;
				// The explicit Source means the binding does not rely on DataContext or on where
				// the behavior sits in a tree.
				this.SetBinding(MyVisibilityProperty, new Binding("Visibility") { Source = this._baseElement });
			}

			public void SetWatermark(FrameworkElement watermark)
			{
				if (_watermarkTextBlock != null)
				{
					// Clearing the Text binding first lets the saved Visibility and hit-test state
					// stick on the element being released.
					_watermarkTextBlock.ClearValue(VisibilityProperty);
					_watermarkTextBlock.IsHitTestVisible = _wasHitTesteable;
					_watermarkTextBlock.Visibility = _originalVisibility;
				}

				this._watermarkTextBlock = watermark;
				if (watermark == null)
				{
					return;
				}
				_wasHitTesteable = _watermarkTextBlock.IsHitTestVisible;
				_originalVisibility = _watermarkTextBlock.Visibility;

				// Hit testing is turned off so the watermark does not take mouse input.
				this._watermarkTextBlock.IsHitTestVisible = false;

				this.VisibilityUpdated();
			}

			private static void VisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
			{
				((WatermarkBehavior) d).VisibilityUpdated();
			}

		    /// <summary>
		    /// Visibility the current watermark had before the behavior took it over; it is put
		    /// back when the watermark is replaced.
		    /// </summary>
		    private Visibility _originalVisibility; 
			private void VisibilityUpdated()
			{
				if (this._watermarkTextBlock == null)
				{
					return;
				}

				if (this._baseElement.Visibility == Visibility.Visible)
				{
					this._watermarkTextBlock.SetBinding(VisibilityProperty, new Binding("Text") { Source = this._baseElement,
						Converter = new NotVisibilityConverter() });
				}
				else
				{
				    _watermarkTextBlock.ClearValue(VisibilityProperty);
                    // ClearValue first drops the Text binding, so this Collapsed is not
                    // overwritten when Text changes.
                    this._watermarkTextBlock.Visibility = Visibility.Collapsed;
				}
			}
		}
	}
}
