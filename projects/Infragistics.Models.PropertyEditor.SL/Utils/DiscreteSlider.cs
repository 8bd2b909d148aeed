/*
 * Slider that snaps its value to multiples of SmallChange and moves the thumb to a click on either
 * track. OnValueChanged rounds the value, writes it back, and raises the base notification only
 * when the snapped value differs from the last one reported. A track click first raises
 * MouseLeftButtonDownOnTrack, then sets Value from the click position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Models.PropertyEditor.Utils
{
    public class DiscreteSlider : Slider
    {
        /// <summary>
        /// Writing base.Value inside OnValueChanged calls it again, and this flag makes that nested
        /// call do nothing.
        /// </summary>
        private Boolean _busy;
        /// <summary>
        /// The last snapped value reported; it starts at 0.
        /// </summary>
        private Double _discreteValue;
        private Thumb _horizontalThumb;
        private FrameworkElement _leftTrack;
        private FrameworkElement _rightTrack;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._horizontalThumb = GetTemplateChild("HorizontalThumb") as Thumb;
            this._leftTrack = GetTemplateChild("LeftTrack") as FrameworkElement;
            this._rightTrack = GetTemplateChild("RightTrack") as FrameworkElement;

            if (_leftTrack != null)
            {
                this._leftTrack.MouseLeftButtonDown += OnMoveThumbToMouse;
            }
            if (_rightTrack != null)
            {
                this._rightTrack.MouseLeftButtonDown += OnMoveThumbToMouse;
            }
        }

        protected override void OnValueChanged(Double oldValue, Double newValue)
        {
            if (!this._busy)
            {
                this._busy = true;

                if (base.SmallChange != 0.0)
                {
                    // Example: SmallChange 0.5 and newValue 1.3 give 2.6, which rounds to 3, so
                    // the value becomes 1.5. Math.Round rounds halves to even, so 2.5 becomes 2.
                    Double delta =
                        (Int32)Math.Round(newValue / base.SmallChange) * base.SmallChange;
                    base.Value = delta;
                    if (delta != this._discreteValue)
                    {

                        base.OnValueChanged(this._discreteValue, delta);
                        this._discreteValue = delta;
                    }
                }
                else
                {
                    // With SmallChange 0, values pass through unsnapped.
                    base.OnValueChanged(oldValue, newValue);
                }
                this._busy = false;
            }
        }

        private void OnMoveThumbToMouse(Object sender, MouseButtonEventArgs e)
        {
            if (MouseLeftButtonDownOnTrack != null)
            {
                MouseLeftButtonDownOnTrack(sender, e);
            }

            Point relativePointToSlider = e.GetPosition(this);
            // Maps the thumb's centre onto the range. Example: width 220, thumb 20, click at X 110
            // gives 100/200 of a 0–10 range, so Value is 5, which is then snapped.
            Double offset = relativePointToSlider.X - this._horizontalThumb.ActualWidth / 2;
            Double availableWidth = this.ActualWidth - this._horizontalThumb.ActualWidth;

            Value = this.Minimum + offset / availableWidth * (this.Maximum - this.Minimum);
        }

        public event MouseButtonEventHandler MouseLeftButtonDownOnTrack;
    }
}
