using System.Windows;
using System.Windows.Input;

namespace Infragistics.Designers.Input
{
    /// <summary>
    /// A gesture that performed a left click.
    /// </summary>
    public class MouseLeftClickGesture : MouseGesture
    {
        #region Constructor

        /// <summary>
        /// Constructs a new instance of <see cref="MouseLeftClickGesture"/>
        /// </summary>
        /// <param name="originalPosition">The position where the left mouse button was clicked.</param>
        /// <param name="originalPositionRootVisual">
        /// The position where the left mouse button was clicked; 
        /// this position is relative to <see cref="VisualServices.RootVisual"/>.
        /// </param>
        /// <param name="position">The current position of the mouse.</param>
        /// <param name="root">The original coordinate system.</param>
        public MouseLeftClickGesture(Point originalPosition, Point originalPositionRootVisual, Point position, UIElement root)
            : base(GestureAction.LeftClick, position, root)
        {
            // The base gesture holds the current mouse position. The press point is kept
            // separately, in root and in root-visual coordinates, so both points stay available.
            this.OriginalPosition = originalPosition;
            this.OriginalPositionRootVisual = originalPositionRootVisual;
        }

        /// <summary>
        /// Constructs a new instance of <see cref="MouseLeftClickGesture"/>
        /// </summary>
        /// <param name="originalPosition">The position where the left mouse button was clicked.</param>
        /// <param name="originalPositionRootVisual">
        /// The position where the left mouse button was clicked; 
        /// this position is relative to <see cref="VisualServices.RootVisual"/>.
        /// </param>
        /// <param name="args">The mouse button click details.</param>
        /// <param name="root">The original coordinate system.</param>
        internal MouseLeftClickGesture(Point originalPosition, Point originalPositionRootVisual, MouseEventArgs args, UIElement root)
            : base(GestureAction.LeftClick, args, root)
        {
            // Same as above, except that the current position is read lazily from the event
            // arguments.
            this.OriginalPosition = originalPosition;
            this.OriginalPositionRootVisual = originalPositionRootVisual;
        }

        #endregion // Constructor

        #region Methods

        #region Mouse Position

        /// <summary>
        /// Gets the position where the left mouse button was clicked relative to the given owner.
        /// </summary>
        /// <param name="relativeTo">The owner to calculate the offset from.</param>
        /// <returns>
        /// The position of the mouse relative to the given element.
        /// </returns>
        public Point GetOriginalPositionRelativeTo(UIElement relativeTo)
        {
            // EXCEPTION HANDLING: Note, we allow a null relativeTo because that is technically valid
            if (relativeTo == null)
                return this.OriginalPositionRootVisual;

            // The press point is in the root's coordinates, so it goes through the same root
            // transform as the current position. With no root this gives (0, 0).
            return this.GetPosition(relativeTo, this.OriginalPosition);
        }

        /// <summary>
        /// The position where the left mouse button was clicked relative to the original visual.
        /// </summary>
        public Point OriginalPosition { get; private set; }

        /// <summary>
        /// The position where the left mouse button was clicked relative to the root visual.
        /// </summary>
        public Point OriginalPositionRootVisual { get; private set; }

        #endregion // Mouse Position

        #endregion // Methods
    }
}
