namespace Infragistics.Prototypes.Controls
{
    using System;
    using System.Windows;
    using Infragistics.Models.Presentation;

    /// <summary>
    /// Represents the Group of elements which are organized
    /// with very flexible layout system.
    /// </summary>
    public class GroupContainer : Container, IExplicitUpdateNotifier
    {
        #region Private Fields

        private Rect _oldDesiredBounds = Rect.Empty;
        #endregion

        #region Override Methods

        /// <summary>
        /// Measurement override. Implement your size-to-content logic here.
        /// </summary>
        /// <param name="availableSize">
        /// The availableSize.
        /// </param>
        /// <returns>
        /// The desired size.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            base.MeasureOverride(availableSize);

            Rect desiredBounds = this.DesiredBounds;
            if (desiredBounds.IsEmpty)
            {
                // With no content bounds, the container reports zero size and removes any earlier
                // shift.
                this.HorizontalOffset = 0;
                this.VerticalOffset = 0;
                return new Size(0, 0);
            }

            // The content is shifted so that the top-left of its desired bounds lands at the
            // origin. The int cast truncates toward zero: an X of -12.7 gives an offset of 12.
            this.HorizontalOffset = -(int)desiredBounds.X;
            this.VerticalOffset = -(int)desiredBounds.Y;
            return new Size(desiredBounds.Width, desiredBounds.Height);
        }

        /// <summary>
        /// When implemented in a derived class, positions child elements and determines a size for
        ///             a <see cref="T:System.Windows.FrameworkElement"/>-derived class. 
        /// </summary>
        /// <param name="finalSize">The size that this element should use to arrange itself and its children.</param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Rect bounds = this.DesiredBounds;

            // send notification if needed
            if (this._oldDesiredBounds != bounds)
            {
                // The event is raised at arrange time, only when the bounds differ from those of
                // the previous arrange. The field starts as Rect.Empty, so the first non-empty
                // arrange always notifies.
                this.NotifyVisualUpdated();
            }

            this._oldDesiredBounds = bounds;

            return base.ArrangeOverride(finalSize);
        }
        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the visual update is occured.
        /// </summary>
        public event EventHandler VisualUpdated;
        #endregion

        #region Methods

        /// <summary>
        /// Raises the VisualUpdated event.
        /// </summary>
        private void NotifyVisualUpdated()
        {
            if (VisualUpdated != null)
            {
                VisualUpdated(this, EventArgs.Empty);
            }
        }
        #endregion

    }
}
