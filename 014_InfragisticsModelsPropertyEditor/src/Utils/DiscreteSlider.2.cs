using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Models.PropertyEditor.Utils
{
	public class DiscreteSlider : Slider
	{
		#region Members
		/// <summary>
		/// Setting Value below re-enters OnValueChanged. The flag makes that nested call a no-op.
		/// </summary>
		private bool _busy = false;
		private double _discreteValue = 0;
		private Thumb _horizontalThumb;
		private FrameworkElement _leftTrack, _rightTrack;
		#endregion //Members

		#region Methods

		#region OnApplyTemplate
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_horizontalThumb = GetTemplateChild("HorizontalThumb") as Thumb;
			_leftTrack = GetTemplateChild("LeftTrack") as FrameworkElement;
			_rightTrack = GetTemplateChild("RightTrack") as FrameworkElement;

			if (_leftTrack != null)
				_leftTrack.MouseLeftButtonDown += OnMoveThumbToMouse;
			if (_rightTrack != null)
				_rightTrack.MouseLeftButtonDown += OnMoveThumbToMouse;

		}
		#endregion //OnApplyTemplate

		#region OnValueChanged

		protected override void OnValueChanged(double oldValue, double newValue)
		{
			if (!_busy)
			{
				_busy = true;

				if (SmallChange != 0)
				{
					// Snaps to the nearest multiple of SmallChange. With SmallChange 0.5, the
					// value 1.3 becomes 1.5. Multiples outside the int range would overflow the
					// cast.
					double val = (int)Math.Round(newValue / SmallChange) * SmallChange;
					// Notifications are raised only when the snapped step changes, and the old
					// value reported is the last snapped one.
					Value = val;
					if (val != _discreteValue)
					{
						base.OnValueChanged(_discreteValue, val);
						_discreteValue = val;
					}
				}
				else
				{
					// With a SmallChange of zero, snapping is disabled and values pass through
					// raw.
					base.OnValueChanged(oldValue, newValue);
				}

				_busy = false;
			}
		}
		#endregion //OnValueChanged

		#region OnMoveThumbToMouse

		private void OnMoveThumbToMouse(object sender, MouseButtonEventArgs e)
		{
			// raise left mouse down on track event to make the drag start
			if (this.MouseLeftButtonDownOnTrack != null)
				this.MouseLeftButtonDownOnTrack(sender, e);

			// Move thumb until left mouse is released. This allows the user to move the thumb multiple click to 
			// do smaller adjustments. Also makes the behavior standard when zoomed and allows for larger tracks with smaller thumbs.

			Point mousePoint = e.GetPosition(this);
			// Maps the mouse X onto Minimum..Maximum with half a thumb width trimmed from each end.
			// A track as narrow as the thumb divides by zero.
			Value = this.Minimum + ((mousePoint.X - _horizontalThumb.ActualWidth / 2.0) / (this.ActualWidth - _horizontalThumb.ActualWidth)) * (this.Maximum - this.Minimum);
		}

		#endregion //OnMoveThumbToMouse
		#endregion //Methods
		#region Events
		#region MouseLeftButtonDownOnTrack
		public event MouseButtonEventHandler MouseLeftButtonDownOnTrack;
		#endregion //MouseLeftButtonDownOnTrack
		#endregion //Events
	}
}
