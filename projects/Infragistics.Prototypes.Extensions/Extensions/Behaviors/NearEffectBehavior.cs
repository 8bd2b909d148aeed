/*
 * Grows a Panel's height, or its width when Orientation is Vertical, beyond
 * AssociatedObjectHeaderSize as the pointer moves within it. While Enabled, MouseEnter starts
 * listening to MouseMove and MouseLeave stops. Each move compares the pointer's Y with the
 * previous one and passes it to UpdateOpening when not decreasing or to UpdateClosing when
 * decreasing. Both methods keep _currentSizeIncrement and apply it through ModifyAnimatedSize.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Input;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class NearEffectBehavior : Behavior<Panel>
    {
        /// <summary>
        /// Extra size beyond the header; opening only raises it and closing only lowers it.
        /// </summary>
        private double _currentSizeIncrement;
        /// <summary>
        /// Null until the first MouseMove, which only records a position.
        /// </summary>
        private Point? _previousPosition;
        private bool _enabled;

        public NearEffectBehavior()
        {
            Orientation = System.Windows.Controls.Orientation.Horizontal;
        }

        public double MaxSizeIncrement { get; set; }

        public double AssociatedObjectHeaderSize { get; set; }

        public Orientation Orientation { get; set; }

        public bool Enabled
        {
            get { return this._enabled; }
            set
            {
                this._enabled = value;
                // Disabling drops the MouseMove handler at once; MouseEnter adds it back only
                // while Enabled is true.
                if (!_enabled && this.AssociatedObject != null)
                {
                    this.AssociatedObject.MouseMove -= this.AssociatedObjectMouseMove;
                }
            }
        }

        public void UpdateOpening(double increment)
        {
            // Opening never shrinks: a smaller increment is ignored and a larger one is capped, so
            // with MaxSizeIncrement 50 a Y of 80 gives 50.
            if (increment < this._currentSizeIncrement)
            {
                return;
            }

            if (increment > this.MaxSizeIncrement)
            {
                increment = this.MaxSizeIncrement;
            }

            this._currentSizeIncrement = increment;

            ModifyAnimatedSize(increment);
        }

        public void UpdateClosing(double increment)
        {
            // Closing never grows and has no cap; UpdateClosing(0) on MouseLeave collapses to the
            // header size whenever the current increment is not negative.
            if (increment > this._currentSizeIncrement)
            {
                return;
            }

            this._currentSizeIncrement = increment;

            ModifyAnimatedSize(increment);
        }

        protected override void OnAttached()
        {
            this.AssociatedObject.MouseEnter += this.AssociatedObjectMouseEnter;
            this.AssociatedObject.MouseLeave += this.AssociatedObjectMouseLeave;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.MouseEnter -= this.AssociatedObjectMouseEnter;
            this.AssociatedObject.MouseLeave -= this.AssociatedObjectMouseLeave;
        }

        private void AssociatedObjectMouseEnter(object sender, MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            this.AssociatedObject.MouseMove += this.AssociatedObjectMouseMove;

            this.UpdateOpening(0);
        }

        private void AssociatedObjectMouseLeave(object sender, MouseEventArgs e)
        {
            // Removed before the Enabled check so that a behavior disabled while the pointer was
            // inside still stops tracking.
            this.AssociatedObject.MouseMove -= this.AssociatedObjectMouseMove;

            if (!this.Enabled)
            {
                return;
            }

            this.UpdateClosing(0);
        }

        private void AssociatedObjectMouseMove(object sender, MouseEventArgs e)
        {
            var position = e.GetPosition(this.AssociatedObject);

            if (this._previousPosition != null)
            {
                // Only Y is used, whatever the Orientation; an equal Y counts as opening.
                double positionDelta = position.Y - this._previousPosition.Value.Y;
                if (positionDelta >= 0)
                {
                    this.UpdateOpening(position.Y);
                }
                else
                {
                    this.UpdateClosing(position.Y);
                }
            }

            // Save position
            this._previousPosition = position;
        }

        private void ModifyAnimatedSize(double increment)
        {
            switch (Orientation)
            {
                case System.Windows.Controls.Orientation.Vertical:
                    // A header of 40 plus an increment of 25 gives 65.
                    this.AssociatedObject.Width = this.AssociatedObjectHeaderSize + increment;
                    break;
                case System.Windows.Controls.Orientation.Horizontal:
                    this.AssociatedObject.Height = this.AssociatedObjectHeaderSize + increment;
                    break;
                default:
                    break;
            }
        }
    }
}
