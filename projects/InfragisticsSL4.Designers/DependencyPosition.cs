/*
 * Abstract holder for a computed rectangle: subclasses such as RelativePosition work out new
 * bounds and assign Bounds, and callers read the rectangle whole or through the coordinate, point
 * and size accessors, plus two flags saying whether height and width should be bound.
 */
using System.Windows;

namespace Infragistics.Designers
{
    /// <summary>
    /// Base class for calculating a relative position based on a dependency property.
    /// </summary>
    public abstract class DependencyPosition
    {
        #region Member Varaibles

        private Rect _bounds;

        #endregion // Member Variables

        #region Constructors

        /// <summary>
        /// Starts from Rect.Empty, so the accessors report Rect.Empty's coordinates until a
        /// subclass assigns Bounds.
        /// </summary>
        protected DependencyPosition()
            : this(Rect.Empty)
        {
        }

        protected DependencyPosition(Rect bounds)
        {
            this._bounds = bounds;
        }

        #endregion // Constructors

        #region Properties

        public Rect Bounds
        {
            get { return this._bounds; }
            set
            {
                if (this._bounds == value)
                    return;

                this._bounds = value;
            }
        }

        public double X { get { return this._bounds.X; } }

        public double Y { get { return this._bounds.Y; } }

        public double Width { get { return this._bounds.Width; } }

        public double Height { get { return this._bounds.Height; } }

        public Point Position { get { return new Point( this._bounds.X, this._bounds.Y ); } }

        public Size Size { get { return new Size( this._bounds.Width, this._bounds.Height ); } }

        /// <summary>
        /// RelativePosition turns these on when a placement result asks for it and never turns them
        /// off.
        /// </summary>
        public bool BindHeight { get; set; }

        public bool BindWidth { get; set; }

        #endregion // Properties

        #region Methods

        #region Public Methods

        public abstract void Dispose();

        #endregion // Public Methods

        #endregion // Methods
    }
}
