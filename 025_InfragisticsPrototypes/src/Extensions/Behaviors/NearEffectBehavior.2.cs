/*
 * Grows a panel along its Orientation as the pointer moves over it, setting the size to
 * AssociatedObjectHeaderSize plus an increment. Vertical, the default, sets Height; Horizontal
 * sets Width. Nothing happens until Enabled is set true; after that, entering the panel starts
 * listening to moves. Moving down or right feeds the pointer position to UpdateOpening, and moving
 * up or left feeds it to UpdateClosing. Leaving calls UpdateClosing(0), which shrinks the panel
 * back to the header size.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class NearEffectBehavior : Behavior<Panel>
    {
        public NearEffectBehavior()
        {
            Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Caps the increment that UpdateOpening applies. UpdateClosing has no cap.
        /// </summary>
        public double MaxSizeIncrement { get; set; }

        public double AssociatedObjectHeaderSize { get; set; }

        private double _currentSizeIncrement = 0;

        private Point? _previousPosition = null;

        public Orientation Orientation { get; set; }

        private bool _enabled = false;
        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
                // Turning Enabled off drops the move handler at once. Turning it on adds nothing
                // until the next MouseEnter.
                if (!_enabled && AssociatedObject != null)
                {
                    AssociatedObject.MouseMove -= new MouseEventHandler(AssociatedObject_MouseMove);
                }
            }
        }

        #region public void UpdateOpening(double increment)

        /// <summary>
        /// Only grows: an increment below the current one is ignored, and one above
        /// MaxSizeIncrement is cut to it. With header 40 and max 100, a pointer at Y 60 gives
        /// height 100, and at Y 150 gives height 140. Because the stored value is the clamped 100,
        /// a later UpdateClosing(120) is ignored, while UpdateClosing(80) gives height 120.
        /// </summary>
        public void UpdateOpening(double increment)
        {
            if (increment < this._currentSizeIncrement)
                return;

            if (increment > this.MaxSizeIncrement)
                increment = this.MaxSizeIncrement;

            this._currentSizeIncrement = increment;
            ModifyAnimatedSize(increment);
        }

        #endregion // UpdateOpening

        #region public void UpdateClosing(double increment)

        /// <summary>
        /// Only shrinks: an increment above the current one is ignored, so no call here can grow
        /// the panel.
        /// </summary>
        public void UpdateClosing(double increment)
        {
            if (increment > this._currentSizeIncrement)
                return;

            this._currentSizeIncrement = increment;
            ModifyAnimatedSize(increment);
        }

        #endregion // UpdateClosing

        #region Overrides

        protected override void OnAttached()
        {
            this.AssociatedObject.MouseEnter += new MouseEventHandler(AssociatedObject_MouseEnter);
            this.AssociatedObject.MouseLeave += new MouseEventHandler(AssociatedObject_MouseLeave);
        }

        protected override void OnDetaching()
        {
            // Removing a newly built delegate works because delegates compare equal by target and
            // method.
            this.AssociatedObject.MouseEnter -= new MouseEventHandler(AssociatedObject_MouseEnter);
            this.AssociatedObject.MouseLeave -= new MouseEventHandler(AssociatedObject_MouseLeave);
            this.AssociatedObject.MouseMove -= new MouseEventHandler(AssociatedObject_MouseMove);
        }

        #endregion

        #region Event handlers

        private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!this.Enabled) return;
            this.AssociatedObject.MouseMove += new MouseEventHandler(AssociatedObject_MouseMove);
            // Opening with 0 changes nothing once the panel has grown. From the closed state it
            // sets the size to the header size.
            this.UpdateOpening(0);
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            this.AssociatedObject.MouseMove -= new MouseEventHandler(AssociatedObject_MouseMove);
            if (!this.Enabled) return;
            this.UpdateClosing(0);
        }

        private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
        {
            Point currentPosition = e.GetPosition(this.AssociatedObject);

            if (this._previousPosition != null)
            {
                // The axis follows Orientation; moving down or right opens, moving up or left
                // closes. The first move after attach only records the position.
                bool horizontal = this.Orientation == Orientation.Horizontal;
                double current = horizontal ? currentPosition.X : currentPosition.Y;
                double diff = current - (horizontal ? this._previousPosition.Value.X : this._previousPosition.Value.Y);

                if (diff >= 0)
                    this.UpdateOpening(current);
                else
                    this.UpdateClosing(current);
            }

            this._previousPosition = currentPosition;
        }

        #endregion

        #region Private methods

        #region ModifyAnimatedSize

        private void ModifyAnimatedSize(double increment)
        {
            switch (this.Orientation)
            {
                case Orientation.Horizontal:
                    this.AssociatedObject.Width = this.AssociatedObjectHeaderSize + increment;
                    break;

                case Orientation.Vertical:
                    this.AssociatedObject.Height = this.AssociatedObjectHeaderSize + increment;
                    break;
            }
        }

        #endregion // ModifyAnimatedSize

        #endregion // Private methods

    }
}
