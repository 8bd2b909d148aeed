/*
 * Shows its content in a popup whose area, along with a backing rectangle, is sized to reach well
 * beyond the plug-in's content area in every direction. The popup and rectangle come from the
 * template parts named "Popup" and "Rectangle"; until both are found, resizing does nothing. While
 * IsOpen is true the control listens for host resizes and recomputes the size each time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace Infragistics.Prototypes.Controls
{
	public class OverlayPopup : ContentControl
	{
		public readonly static DependencyProperty IsOpenProperty = DependencyProperty
			.Register("IsOpen", typeof(bool), typeof(OverlayPopup), new PropertyMetadata(false,
				new PropertyChangedCallback(IsOpenChanged)));

		private Popup _popup;
		private Rectangle _rectangle;

		public bool IsOpen
		{
			get { return (bool)this.GetValue(IsOpenProperty); }
			set { this.SetValue(IsOpenProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			this._popup = this.GetTemplateChild("Popup") as Popup;
			this._rectangle = this.GetTemplateChild("Rectangle") as Rectangle;
			this.UpdateBounds();
		}

		private static void IsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var overlayPopup = (OverlayPopup)d;
			if (overlayPopup.IsOpen)
			{
				overlayPopup.UpdateBounds();
				// Bounds are recomputed before subscribing so the first display already matches
				// the current host size; closing unsubscribes so a closed popup stops reacting.
				Application.Current.Host.Content.Resized += overlayPopup.ContentResized;
			}
			else
			{
				Application.Current.Host.Content.Resized -= overlayPopup.ContentResized;
			}
		}

		private void ContentResized(object sender, System.EventArgs e)
		{
			this.UpdateBounds();
		}

		private void UpdateBounds()
		{
			// Both parts are needed; OnApplyTemplate calls this again once they exist, covering
			// IsOpen being set before the template is applied.
			if (this._popup != null && this._rectangle != null)
			{
				// Example: host 800×600 gives w0 1600, h0 1200, so popup and rectangle are
				// 3200×2400 and the popup margin shifts it 1600 left and 1200 up, leaving it
				// extending past the host on every side.
				var w0 = Application.Current.Host.Content.ActualWidth * 2;
				var h0 = Application.Current.Host.Content.ActualHeight * 2;
				var w = w0 * 2;
				var h = h0 * 2;
				this._popup.Width = w;
				this._popup.Height = h;
				this._popup.Margin = new Thickness(-w0, -h0, 0, 0);
				this._rectangle.Width = w;
				this._rectangle.Height = h;
			}
		}
	}
}
