/*
 * Makes a toggle-button tab that can be selected but not unselected by the user and can be dragged
 * within the MultiTabStrip it sits in. A left press captures the mouse and records the start
 * point, mouse moves promote the press into a drag once the pointer leaves a small dead zone, and
 * losing capture ends the drag. The strip is told about the drag through OnItemDragStart,
 * OnItemDrag and OnItemEndDrag, always with positions measured against the application's root
 * visual. The drag state is shared between the handlers through _isMouseCaptured, IsDragging and
 * the recorded start point.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows;


namespace Infragistics.Prototypes.Controls
{
    public class MultiTabStripItem : ToggleButton
    {

        #region Members

        /// <summary>
        /// Found once when the template is applied; while it is null, mouse moves never start a
        /// drag, so a press and release behaves as a plain click.
        /// </summary>
        private MultiTabStrip _multiTabStrip;

        public static readonly DependencyProperty IsDraggingProperty =
            DependencyProperty.Register("IsDragging", typeof(bool), typeof(MultiTabStripItem), new PropertyMetadata(false));

        Point _originalMousePosition;
        private bool _isMouseCaptured;

        /// <summary>
        /// Pixels the pointer must move on either axis, strictly more than this, before a press
        /// becomes a drag.
        /// </summary>
        private const int DraggingOffset = 5;
        #endregion

        #region Constructors

        public MultiTabStripItem()
        {
            this.DefaultStyleKey = typeof(MultiTabStripItem);
        }

        #endregion

        #region Public Properties

        public bool IsDragging
        {
            get { return (bool)GetValue(IsDraggingProperty); }
            set { SetValue(IsDraggingProperty, value); }
        }

        #endregion

        #region Overridden Methods

        public override void OnApplyTemplate()
        {
            if (this._multiTabStrip == null)
            {
                // Takes the nearest MultiTabStrip among the visual ancestors; once one has been
                // found it is kept even if the template is applied again.
                this._multiTabStrip = this.GetVisualAncestors().OfType<MultiTabStrip>().FirstOrDefault();
            }

            base.OnApplyTemplate();
        }

        protected override void OnClick()
        {
            // Only an unchecked item passes the click to the base, so clicking the selected tab
            // leaves it selected and a null IsChecked ignores clicks.
            if (this.IsChecked != null && !this.IsChecked.Value)
            {
                base.OnClick();
            }
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Space is swallowed so the keyboard cannot toggle the tab; every other key goes to
            // the base.
            if (e.Key != Key.Space)
                base.OnKeyDown(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (this.CaptureMouse())
            {
                // The handler is attached only on the first capture of a press cycle;
                // OnLostMouseCapture detaches it and clears the flag, so it is never attached
                // twice.
                if (!_isMouseCaptured)
                {
                    this.LostMouseCapture += OnLostMouseCapture;
                }

                // Start point for both the dead-zone test and the drag offset, in root-visual
                // coordinates so it stays valid while the item itself moves.
                this._originalMousePosition = e.GetPosition(Application.Current.RootVisual);
                _isMouseCaptured = true;
            }

            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // After a drag the base handler is skipped, so a drop is not treated as a click. It runs before the
            // capture is released: releasing raises LostMouseCapture at once, which ends the drag and unpresses the
            // button, so the base would see neither.
            if (!this.IsDragging)
            {
                base.OnMouseLeftButtonUp(e);
            }

            if (_isMouseCaptured)
            {
                this.ReleaseMouseCapture();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_isMouseCaptured)
            {
                Point currentMousePosition = e.GetPosition(Application.Current.RootVisual);

                if (this._multiTabStrip != null)
                {
                    if (this.IsDragging == false)
                    {
                        // Example: start (100,100), current (104,106): X moves 4, Y moves 6 > 5,
                        // so the drag starts. The move that starts the drag calls OnItemDragStart
                        // only; OnItemDrag begins on the next move.
                        if (MovementExceedsDraggingOffset(this._originalMousePosition, currentMousePosition))
                        {
                            IsDragging = true;
                            this._multiTabStrip.OnItemDragStart(this, e);
                        }
                    }
                    else
                    {
                        // The offset is measured from the original press point, not the previous
                        // move, so start (100,100) and current (130,95) report (30,-5).
                        this._multiTabStrip.OnItemDrag(this, e, new Point(currentMousePosition.X - _originalMousePosition.X, currentMousePosition.Y - _originalMousePosition.Y));
                    }
                }

            }


            base.OnMouseMove(e);
        }
        #endregion


        #region Private Methods

        private bool MovementExceedsDraggingOffset(Point originalMousePosition, Point currentMousePosition)
        {
            // Each axis is tested on its own, so the dead zone is a square of 5 pixels around the
            // start point, not a circle.
            return (Math.Abs(originalMousePosition.X - currentMousePosition.X) > DraggingOffset ||
                Math.Abs(originalMousePosition.Y - currentMousePosition.Y) > DraggingOffset);
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            // End of capture is the single place a drag finishes, whether from mouse-up or from
            // capture being taken away, and the strip hears about it only if a drag had started.
            if (this.IsDragging && this._multiTabStrip != null)
            {
                this._multiTabStrip.OnItemEndDrag(this, e);
            }

            this.IsDragging = false;
            this._isMouseCaptured = false;
            // Resetting the flags and detaching here lets the next press subscribe again cleanly.
            LostMouseCapture -= OnLostMouseCapture;
        }
        #endregion

    }

}
