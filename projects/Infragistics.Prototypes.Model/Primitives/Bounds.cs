/*
 * Models an immutable integer rectangle with optional size limits and auto-size flags. The static
 * Create methods pick one of three private subtypes: a plain rectangle, one with min/max limits,
 * or one that also carries auto-size flags. Every move or resize returns a new instance. Resize
 * keeps the subtype and its limits, while ResizeTo with flags and ChangeAutoSize go back through
 * Create and can switch subtype. Equality compares position, size, limits and flags, but not the
 * concrete type.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Primitives
{
    public abstract class Bounds
    {
        /// <summary>
        /// One shared instance, so every read of Zero returns the same object, and == against it
        /// short-circuits on the reference check.
        /// </summary>
        private static readonly Bounds _Zero = new BoundsFixed(0, 0, 0, 0);
        private readonly int _left;
        private readonly int _top;
        private readonly int _width;
        private readonly int _height;

        /// <summary>
        /// Copies only the rectangle; the limits and flags come from whichever subtype is being
        /// built.
        /// </summary>
        protected Bounds(Bounds bounds) : this(bounds.Left, bounds.Top, bounds.Width, bounds.Height) { }

        protected Bounds(int left, int top, int width, int height)
        {
            _left = left;
            _top = top;
            _width = width;
            _height = height;
        }

        public static Bounds Zero
        {
            get { return _Zero; }
        }

        public int Left
        {
            get { return _left; }
        }

        public int Top
        {
            get { return _top; }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public int Right
        {
            // Computed on each read, for example left 10 and width 5 give Right 15.
            get { return _left + _width; }
        }

        public int Bottom
        {
            get { return _top + _height; }
        }

        public Position Location
        {
            // Built from left and top on every read; nothing is cached.
            get { return new Position(_left, _top); }
        }

        public Dimensions Size
        {
            get { return new Dimensions(_width, _height); }
        }

        public static Bounds Create(int left, int top, int width, int height)
        {
            return new BoundsFixed(left, top, width, height);
        }

        /// <summary>
        /// Example: flags off with limits 0, int.MaxValue, 0, int.MaxValue gives BoundsFixed;
        /// minWidth 5 instead gives BoundsVariable; autoWidth true gives BoundsAutoSize whatever
        /// the limits.
        /// </summary>
        public static Bounds Create(int left, int top, int width, int height, int minWidth, int maxWidth, int minHeight, int maxHeight, bool autoWidth, bool autoHeight)
        {
            if (!autoWidth && !autoHeight)
            {
                // These are exactly the fixed subtype's own reported limits, so storing such a
                // rectangle as BoundsFixed loses no information.
                if (minWidth == 0 && maxWidth == int.MaxValue &&
                    minHeight == 0 && maxHeight == int.MaxValue)
                {
                    return new BoundsFixed(left, top, width, height);
                }
                else
                {
                    return new BoundsVariable(left, top, width, height, minWidth, maxWidth, minHeight, maxHeight);                    
                }
            }
            // Reached whenever either flag is set, even if only one dimension auto-sizes.
            return new BoundsAutoSize(left, top, width, height, minWidth, maxWidth, minHeight, maxHeight, autoWidth, autoHeight);
        }

        public static Bounds CreateAutoSize(int left, int top, int width, int height)
        {
            // Turns both flags on and uses the widest limits, 0 to int.MaxValue, in each
            // dimension.
            return new BoundsAutoSize(left, top, width, height, 0, int.MaxValue, 0, int.MaxValue, true, true);
        }

        /// <summary>
        /// Stores only the rectangle and reports limits of 0 to int.MaxValue with both auto-size
        /// flags off.
        /// </summary>
        private class BoundsFixed : Bounds // immutable after being created
        {
            public BoundsFixed(int left, int top, int width, int height) :
                base(left, top, width, height) { }

            public override int MinWidth { get { return 0; } }
            public override int MaxWidth { get { return int.MaxValue; } }
            public override int MinHeight { get { return 0; } }
            public override int MaxHeight { get { return int.MaxValue; } }
            public override bool AutoWidth { get { return false; } }
            public override bool AutoHeight { get { return false; } }

            public override int FitWidth(int width)
            {
                // Only negatives are clamped, to 0: -5 gives 0, and 500 stays 500.
                if (width < 0) { return 0; }
                else { return width; }
            }

            public override int FitHeight(int height)
            {
                if (height < 0) { return 0; }
                else { return height; }
            }

            /// <summary>
            /// The first two arguments become the new left and top as absolute values, not offsets.
            /// </summary>
            public override Bounds Resize(int dx, int dy, int width, int height)
            {
                return new BoundsFixed(dx, dy, width, height);
            }
        }

        private class BoundsVariable : Bounds // immutable after being created
        {
            private readonly int _minWidth;
            private readonly int _maxWidth;
            private readonly int _minHeight;
            private readonly int _maxHeight;

            public BoundsVariable(int left, int top, int width, int height, int minWidth, int maxWidth, int minHeight, int maxHeight) :
                base(left, top, width, height)
            {
                _minWidth = minWidth;
                _maxWidth = maxWidth;
                _minHeight = minHeight;
                _maxHeight = maxHeight;
            }

            public override int MinWidth { get { return _minWidth; } }
            public override int MaxWidth { get { return _maxWidth; } }
            public override int MinHeight { get { return _minHeight; } }
            public override int MaxHeight { get { return _maxHeight; } }
            public override bool AutoWidth { get { return false; } }
            public override bool AutoHeight { get { return false; } }

            public override int FitWidth(int width)
            {
                // Example: with limits 20 to 100, a width of 10 gives 20, 150 gives 100, and 50
                // stays 50.
                if (width < _minWidth) { return _minWidth; }
                else if (width > _maxWidth) { return _maxWidth; }
                else { return width; }
            }

            public override int FitHeight(int height)
            {
                if (height < _minHeight) { return _minHeight; }
                else if (height > _maxHeight) { return _maxHeight; }
                else { return height; }
            }

            /// <summary>
            /// The given width and height are stored as passed. Callers who need them within the
            /// limits must run them through FitWidth and FitHeight first.
            /// </summary>
            public override Bounds Resize(int left, int top, int width, int height)
            {
                return new BoundsVariable(left, top, width, height, _minWidth, _maxWidth, _minHeight, _maxHeight);
            }
        }

        /// <summary>
        /// Inherits the limits and Fit methods from BoundsVariable and adds only the two flags.
        /// </summary>
        private class BoundsAutoSize : BoundsVariable // immutable after being created
        {
            private readonly bool _autoWidth;
            private readonly bool _autoHeight;

            public BoundsAutoSize(int left, int top, int width, int height, int minWidth, int maxWidth, int minHeight, int maxHeight, bool autoWidth, bool autoHeight) :
                base(left, top, width, height, minWidth, maxWidth, minHeight, maxHeight)
            {
                _autoWidth = autoWidth;
                _autoHeight = autoHeight;
            }

            public override bool AutoWidth { get { return _autoWidth; } }
            public override bool AutoHeight { get { return _autoHeight; } }

            public override Bounds Resize(int left, int top, int width, int height)
            {
                // The limits are read through the inherited properties, which return the stored
                // BoundsVariable fields, so a resize never drops them.
                return new BoundsAutoSize(left, top, width, height, MinWidth, MaxWidth, MinHeight, MaxHeight, _autoWidth, _autoHeight);
            }
        }

        public abstract int MinWidth { get; }
        public abstract int MaxWidth { get; }
        public abstract int MinHeight { get; }
        public abstract int MaxHeight { get; }
        public abstract bool AutoWidth { get; }
        public abstract bool AutoHeight { get; }

        /// <summary>
        /// Move, both MoveTo overloads, the two-argument ResizeTo and both ResizeBy overloads all
        /// funnel here, so the result keeps the receiver's subtype, limits and flags.
        /// </summary>
        public abstract Bounds Resize(int left, int top, int width, int height);

        public abstract int FitWidth(int width);

        public abstract int FitHeight(int height);

        public static bool operator ==(Bounds bounds1, Bounds bounds2)
        {
            // Also covers both sides being null, which compare equal.
            if (object.ReferenceEquals(bounds1, bounds2)) { return true; }
            if (object.ReferenceEquals(bounds1, null) || object.ReferenceEquals(bounds2, null)) { return false; }
            // The concrete type is not compared, so a BoundsVariable with limits 0 and
            // int.MaxValue equals a BoundsFixed with the same rectangle.
            return bounds1.Left == bounds2.Left && bounds1.Top == bounds2.Top &&
                bounds1.Width == bounds2.Width && bounds1.Height == bounds2.Height &&
                bounds1.MinWidth == bounds2.MinWidth && bounds1.MaxWidth == bounds2.MaxWidth &&
                bounds1.MinHeight == bounds2.MinHeight && bounds1.MaxHeight == bounds2.MaxHeight &&
                bounds1.AutoWidth == bounds2.AutoWidth && bounds1.AutoHeight == bounds2.AutoHeight;
        }

        public static bool operator !=(Bounds bounds1, Bounds bounds2)
        {
            return !(bounds1 == bounds2);
        }

        public Bounds Move(int dx, int dy)
        {
            // Example: left 10, top 5 and Move(3, -2) become MoveTo(13, 3) with width and height
            // unchanged.
            return MoveTo(Left + dx, Top + dy);
        }

        public Bounds MoveTo(Position pos)
        {
            return MoveTo(pos.X, pos.Y);
        }

        public Bounds MoveTo(int left, int top)
        {
            return Resize(left, top, Width, Height);
        }

        public Bounds ResizeTo(Dimensions dimensions)
        {
            return ResizeTo(dimensions.Width, dimensions.Height);
        }

        public Bounds ResizeTo(int width, int height)
        {
            return Resize(Left, Top, width, height);
        }

        public Bounds ResizeTo(int width, int height, bool autoWidth, bool autoHeight)
        {
            // Goes through Create with the current limits, so turning both flags off on an
            // auto-size instance with default limits yields a BoundsFixed.
            return Create(Left, Top, width, height, MinWidth, MaxWidth, MinHeight, MaxHeight, autoWidth, autoHeight);
        }

        public Bounds ResizeBy(int deltaWidth, int deltaHeight)
        {
            return Resize(Left, Top, Width + deltaWidth, Height + deltaHeight);
        }

        public Bounds ResizeBy(int deltaLeft, int deltaTop, int deltaWidth, int deltaHeight)
        {
            return Resize(Left + deltaLeft, Top + deltaTop, Width + deltaWidth, Height + deltaHeight);
        }

        public override string ToString()
        {
            // The text form is delegated to BoundsDataType.Instance.
            return BoundsDataType.Instance.ConvertToString(this);
        }

        public override bool Equals(object obj)
        {
            var bounds = obj as Bounds;
            // The as cast yields null for a non-Bounds argument, so that case and null both return
            // false.
            return !object.ReferenceEquals(bounds, null) && this == bounds;
        }

        public override int GetHashCode()
        {
            // Packs the low 8 bits of left, top, width and height into one int; left 300
            // contributes 44. All four take part in ==, so equal instances hash equally, while
            // limits and flags are left out.
            return ((_left&0xff)<<24) | ((_top & 0xff) << 16) | ((_width & 0xff) << 8) | (_height & 0xff);
        }

        /// <summary>
        /// Keeps the rectangle and replaces the limits and auto-size flags; goes through Create, so the subtype can change.
        /// </summary>
        public Bounds ChangeAutoSize(bool autoWidth, int minWidth, int maxWidth, bool autoHeight, int minHeight, int maxHeight)
        {
            // Example: ChangeAutoSize(false, 0, int.MaxValue, false, 0, int.MaxValue) on any
            // instance yields a BoundsFixed with the same rectangle.
            return Create(Left, Top, Width, Height, minWidth, maxWidth, minHeight, maxHeight, autoWidth, autoHeight);
        }
    }
}
