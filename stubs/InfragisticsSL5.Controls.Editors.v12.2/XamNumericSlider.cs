// Stand-in for the vendor's XamNumericSlider on WPF's Slider: a moved thumb raises ThumbValueChanged with the old and new values.
using System;
using System.Windows.Controls;

namespace Infragistics.Controls.Editors
{
	public class XamNumericSlider : Slider
	{
		public event EventHandler<ThumbValueChangedEventArgs<double>> ThumbValueChanged;

		/// <summary>
		/// Raised once the change has run its course, so that a two-way binding of Value has written its source first.
		/// </summary>
		protected override void OnValueChanged(double oldValue, double newValue)
		{
			base.OnValueChanged(oldValue, newValue);
			Dispatcher.BeginInvoke(new Action(() =>
			{
				var handler = ThumbValueChanged;
				if (handler != null)
					handler(this, new ThumbValueChangedEventArgs<double> { OldValue = oldValue, NewValue = newValue });
			}));
		}
	}
}
