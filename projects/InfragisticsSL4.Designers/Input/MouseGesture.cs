using System.Windows;
using System.Windows.Input;

namespace Infragistics.Designers.Input
{
    /// <summary>
    /// A gesture that was performed by the user.
    /// </summary>
    public class MouseGesture : InputGesture
    {
        /// <summary>
        /// The root is the coordinate system of MousePosition. Positions are cached once computed,
        /// and each flag records whether its cache is valid.
        /// </summary>
        private readonly UIElement _root;
        private Point _mousePosition;
        private bool _mousePositionCalculated;
        private Point _mouseHostPosition;
        private bool _mouseHostPositionCalculated;

        #region Properties

        private MouseEventArgs MouseEventArguments { get; set; }

        #endregion // Properties

        #region "Construction"

        /// <summary>
        /// Constructs a new instance of <see cref="MouseGesture"/>
        /// </summary>
        /// <param name="action">The action.</param>
        public MouseGesture(GestureAction action)
            : base(action)
        {
        }

        /// <summary>
        /// Constructs a new instance of <see cref="MouseGesture" />
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="position">Position of the mouse.</param>
        /// <param name="hostPosition">The position relative to the host position.</param>
        protected MouseGesture(GestureAction action, Point position, Point hostPosition)
            : base(action)
        {
            // Both positions are fixed here and no event arguments are kept. With no root,
            // converting to any other element yields (0, 0).
            this._root = null;
            this._mousePosition = position;
            this._mousePositionCalculated = true;
            this._mouseHostPosition = hostPosition;
            this._mouseHostPositionCalculated = true;
        }

        /// <summary>
        /// Constructs a new instance of <see cref="MouseGesture"/>
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="args">Details about the mouse event.</param>
        /// <param name="root">The root of all the coordinate systems.</param>
        public MouseGesture(GestureAction action, MouseEventArgs args, UIElement root)
            : base(action)
        {
            // Positions are computed from the event arguments on first read and then cached.
            this._root = root;
            this.MouseEventArguments = args;
        }

        /// <summary>
        /// Constructs a new instance of <see cref="MouseGesture" />
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="position">Position of the mouse.</param>
        /// <param name="root">The root.</param>
        public MouseGesture(GestureAction action, Point position, UIElement root)
            : base(action)
        {
            // The root must be set before the host position is computed, because GetPosition
            // converts from it.
            this._root = root;
            this._mousePosition = position;
            this._mousePositionCalculated = true;
            this._mouseHostPosition = this.GetPosition( VisualServices.RootVisual );
            this._mouseHostPositionCalculated = true;
        }

        #endregion // "Construction"

        #region Methods

        #region Mouse Position

        /// <summary>
        /// Gets the position of the mouse.
        /// </summary>
        public Point MousePosition
        {
            get
            {
                // Computed once, so later changes to the root's transform do not move a position
                // that was already read.
                if ( this._mousePositionCalculated == false )
                {
                    // the root could have a transform currently applied, so in
                    // those circumstances the original position may not be what's expected
                    this._mousePosition = this.MouseEventArguments.GetPosition( this._root );
                    this._mousePositionCalculated = true;
                }

                return this._mousePosition;
            }
        }

        /// <summary>
        /// Gets the position of the mouse relative to the host.
        /// </summary>
        public Point MouseHostPosition
        {
            get
            {
                if ( this._mouseHostPositionCalculated == false )
                {
                    this._mouseHostPosition = this.MouseEventArguments.GetPosition( VisualServices.RootVisual );
                    this._mouseHostPositionCalculated = true;
                }

                return this._mouseHostPosition;
            }
        }

        /// <summary>
        /// Gets the position of the mouse relative to a given coordinate system
        /// </summary>
        /// <param name="relativeTo">If <c>null</c> then <see cref="MouseHostPosition"/> is returned.</param>
        public Point GetPosition( UIElement relativeTo )
        {
            // EXCEPTION HANDLING: Note, we allow a null relativeTo because that is technically valid
            if ( relativeTo == null )
                return this.MouseHostPosition;

            // Converts the cached mouse position from the root's coordinates into those of
            // relativeTo.
            return this.GetPosition( relativeTo, this.MousePosition );
        }

        /// <summary>
        /// Gets the specified position with regards to the given element as the origin.
        /// </summary>
        /// <param name="relativeTo">The new coordinate system.</param>
        /// <param name="position">The position.</param>
        /// <returns>New position relative to the origin of the given element.</returns>
        protected Point GetPosition( UIElement relativeTo, Point position )
        {
            // Without a root there is nothing to convert from, so the origin is returned instead.
            if (this._root == null)
                return new Point(0, 0);

            return this._root.TransformToVisual(relativeTo).Transform(position);
        }

        #endregion // Mouse Position

        #endregion // Methods
    }
}
