/*
 * Models a rectangular box inside a parent Composition. Left and Top are relative to the parent's
 * origin, and ClientToView adds the summed Left/Top of every ancestor (LeftOffset/TopOffset) to
 * get page coordinates. Draw clips to the box outline, fills the background and strokes the
 * borders, all between SaveState and RestoreState. ResetScene shrinks the box by half of each
 * border pen width and by the paddings to get the inner Scene rectangle, which Composition's
 * alignment code lays children out in. ClipBounds and DrawBorders are static and take explicit
 * coordinates; both turn non-zero corner radii into quarter-circle Bezier curves.
 */
using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection
{
    /// Provides information about an object contained in a <see cref="Page"></see>.

    internal class Area
    {
        public const int  MaxHeight = 65535;
        /// <summary>
        /// These shared instances are handed to every new Area by the constructor. Changing a
        /// property on the Borders, Margins, Paddings or Background object of an area that still
        /// holds the default therefore changes it for every such area. Assigning a new instance
        /// affects only that area.
        /// </summary>
        protected static Borders						_defaultBorders		    = new Borders();
        protected static Margins						_defaultMargins			= new Margins();
        protected static Paddings						_defaultPaddings		= new Paddings();
        protected static Background						_defaultBackground		= new Background();

        /// <summary>
        /// Read only when there is no parent. The Page getter walks up the parent chain, so only
        /// the root's _page takes effect.
        /// </summary>
        protected ProjectionPage						_page;
        /// <summary>
        /// The containing composition. Its Left/Top and its own offsets feed LeftOffset, TopOffset
        /// and Page.
        /// </summary>
        protected Composition							_parent;
        /// <summary>
        /// Inner content rectangle in this area's local coordinates. ResetScene rebuilds it, and
        /// Composition.SaveScene/RestoreScene can swap it for a copy and back.
        /// </summary>
        protected Scene									_scene;

        /// <summary>
        /// Position relative to the parent's origin, not the page. Use ClientToView for page
        /// coordinates.
        /// </summary>
        protected float									_left;
        protected float									_top;
        /// <summary>
        /// A width or height of zero or less makes Draw return without drawing anything.
        /// </summary>
        protected float									_width;
        protected float									_height;
        /// <summary>
        /// Area.Draw ignores this. Composition.Draw rotates the graphics about this area's top-left
        /// corner before drawing it.
        /// </summary>
        protected float									_rotationAngle;
        protected Borders								_borders;
        protected Paddings								_paddings;
        protected Background							_background;

        /// <summary>
        /// Explicit emptiness flag. Composition overrides Empty to also report true when all of its
        /// children are empty.
        /// </summary>
        protected bool									_empty;
        /// <summary>
        /// When set, Draw produces no clip, background or borders. A Composition still draws its
        /// children.
        /// </summary>
        protected bool									_fake;
        /// <summary>
        /// Null means default margins. Layout code reads this through MarginsResolved.
        /// </summary>
        protected Margins								_margins;

        /// <summary>
        /// Each area gets its own Scene but shares the default style objects. The null checks in
        /// the Background and Paddings getters only fire after a caller assigns null.
        /// </summary>
        public Area()
        {
            _scene = new Scene();
            _borders = _defaultBorders;
            _paddings = _defaultPaddings;
            _background = _defaultBackground;
            _margins = _defaultMargins;
        }

        public Background Background
        {
            get
            {
                // A null background is replaced with a fresh, unshared instance, so callers can
                // always set properties on the result.
                if (_background == null)
                    _background = new Background();

                return _background;
            }
            set
            {
                _background = value;
            }
        }

        /// <summary>
        /// Not created lazily. Null is allowed, and ResetScene, ClipBounds and DrawBorders treat it
        /// as no borders and square corners.
        /// </summary>
        public Borders Borders
        {
            get
            {
                return _borders;
            }
            set
            {
                _borders = value;
            }
        }

        public bool Fake
        {
            get
            {
                return _fake;
            }
            set
            {
                _fake = value;
            }
        }

        public float Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        public float Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = value;
            }
        }

        /// <summary>
        /// Recursively sums Left over all ancestors, giving the page X of the parent's origin.
        /// Example: a parent with Left 10 inside a root with Left 5 gives 10 + (5 + 0) = 15; the
        /// root itself gets 0.
        /// </summary>
        public float LeftOffset
        {
            get
            {
                if (_parent != null)
                    return _parent.Left + _parent.LeftOffset;
                else
                    return 0f;
            }
        }

        public Paddings Paddings
        {
            get
            {
                if (_paddings == null)
                    _paddings = new Paddings();

                return _paddings;
            }
            set
            {
                _paddings = value;
            }
        }

        /// <summary>
        /// Resolved from the root of the parent chain. Setting Page on an area that has a parent is
        /// ignored by this getter.
        /// </summary>
        public ProjectionPage Page
        {
            get
            {
                if (_parent != null)
                    return _parent.Page;
                else
                    return _page;
            }
            set
            {
                _page = value;
            }
        }

        public Composition Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        public float RotationAngle
        {
            get
            {
                return _rotationAngle;
            }
            set
            {
                _rotationAngle = value;
            }
        }

        /// <summary>
        /// Read-only reference. Callers change the scene's fields in place.
        /// </summary>
        public Scene Scene
        {
            get
            {
                return _scene;
            }
        }

        /// <summary>
        /// Write-only. Readers go through MarginsResolved, which substitutes the shared default for
        /// null.
        /// </summary>
        public Margins Margins
        {
            set
            {
                _margins = value;
            }
        }

        internal Margins MarginsResolved
        {
            get
            {
                if (_margins == null)
                    return _defaultMargins;
                else
                    return _margins;
            }
        }

        public float Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
            }
        }

        /// <summary>
        /// Same recursion as LeftOffset, for the vertical axis.
        /// </summary>
        public float TopOffset
        {
            get
            {
                if (_parent != null)
                    return _parent.Top + _parent.TopOffset;
                else
                    return 0f;
            }
        }

        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        public virtual bool Empty
        {
            get
            {
                return _empty;
            }
            set
            {
                _empty = value;
            }
        }

        /// <summary>
        /// Converts a local point to page coordinates: the local value plus this area's own
        /// Left/Top plus the ancestors' sum. Example: LeftOffset 15, Left 20 and x 3 give 38.
        /// </summary>
        public Point ClientToView(float x, float y)
        {
            return new Point(x + LeftOffset + _left, y + TopOffset + _top);
        }

        public virtual void Draw(IGraphics graphics)
        {
            // Non-positive sizes skip drawing entirely, fake or not.
            if (_width <= 0f || _height <= 0f)
                return;

            if (!_fake)
            {
                // Saved before ClipBounds so that the RestoreState below removes the clip path.
                // Without it, the clip would limit everything drawn afterwards.
                graphics.SaveState();
                Point point = ClientToView(0f, 0f);
                float left = point.X;
                float top = point.Y;
                // Clipping comes first so the background fill cannot spill past rounded corners.
                // Borders are stroked after the clip, so the outer half of each stroke, which lies
                // outside the box, is cut off. This matches ResetScene insetting by only half of
                // each pen width.
                ClipBounds(graphics, left, top, _width, _height, _borders);
                DrawBackground(graphics, left, top, _width, _height, _background);
                DrawBorders(graphics, left, top, _width, _height, _borders);
                graphics.RestoreState();
            }
        }

        /// <summary>
        /// Rebuilds the scene from the current Width and Height; nothing updates it automatically
        /// when size, borders or paddings change. A stroke is centred on the box edge, so only half
        /// of each pen width falls inside. Example: width 100, left and right pens of width 2,
        /// paddings left and right 5: Left = 1 + 5 = 6 and Width = 100 - 1 - 1 - 10 = 88.
        /// </summary>
        public virtual void ResetScene()
        {
            _scene.Left = 0f;
            _scene.Top = 0f;
            _scene.Width = _width;
            _scene.Height = _height;

            // A side adds an inset only when its Has flag is set and it has a pen. Null borders
            // add none.
            if (_borders != null)
            {
                if (_borders.HasLeft && _borders.Left.Pen != null)
                {
                    _scene.Left += _borders.Left.Pen.Width / 2f;
                    _scene.Width -= _borders.Left.Pen.Width / 2f;
                }
                if (_borders.HasTop && _borders.Top.Pen != null)
                {
                    _scene.Top += _borders.Top.Pen.Width / 2f;
                    _scene.Height -= _borders.Top.Pen.Width / 2f;
                }
                if (_borders.HasRight && _borders.Right.Pen != null)
                    _scene.Width -= _borders.Right.Pen.Width / 2f;
                if (_borders.HasBottom && _borders.Bottom.Pen != null)
                    _scene.Height -= _borders.Bottom.Pen.Width / 2f;
            }
            // Paddings apply after the border inset, on all four sides.
            if (_paddings != null)
            {
                _scene.Left += _paddings.Left;
                _scene.Top += _paddings.Top;
                _scene.Width -= _paddings.Left + _paddings.Right;
                _scene.Height -= _paddings.Top + _paddings.Bottom;
            }
        }

        /// <summary>
        /// Installs the box outline as the clip path. With all four radii zero the path is a plain
        /// rectangle; otherwise it is a rounded rectangle traced clockwise from the end of the
        /// top-left arc. A radius is read only from a corner whose Has flag is set, and null
        /// borders give square corners.
        /// </summary>
        public static void ClipBounds(IGraphics graphics, float left, float top, float width, float height, 
                                Borders borders)
        {
            float cornerRadiusTopLeft = 0f;
            float cornerRadiusTopRight = 0f;
            float cornerRadiusBottomRight = 0f;
            float cornerRadiusBottomLeft = 0f;

            Corners corners = null;
            if (borders != null)
            {
                corners = borders.Corners;
                if (corners.HasTopLeft)
                    cornerRadiusTopLeft = corners.TopLeft.Radius;
                if (corners.HasTopRight)
                    cornerRadiusTopRight = corners.TopRight.Radius;
                if (corners.HasBottomRight)
                    cornerRadiusBottomRight = corners.BottomRight.Radius;
                if (corners.HasBottomLeft)
                    cornerRadiusBottomLeft = corners.BottomLeft.Radius;
            }
            // Chooses the rectangle path and is also passed on to StartShape as its second
            // argument.
            bool zeroRadius = (cornerRadiusTopLeft == 0f && cornerRadiusTopRight == 0f && cornerRadiusBottomRight == 0f && cornerRadiusBottomLeft == 0f);
            graphics.StartShape(PaintMode.ClipPath, zeroRadius);

            float x1, x2, y1, y2;
            if (zeroRadius)
            {
                // Rectangle corners are built clockwise from (left, top) and the path is closed
                // back to the start.
                Point point = new Point(left, top);
                Point point2 = new Point(point.X + width, point.Y);
                Point point3 = new Point(point2.X, point2.Y + height);
                Point point4 = new Point(point.X, point3.Y);

                graphics.MoveTo(point.X, point.Y);
                graphics.LineTo(point2.X, point2.Y);
                graphics.LineTo(point3.X, point3.Y);
                graphics.LineTo(point4.X, point4.Y);
                graphics.ClosePath();
            }
            else
            {
                // Tangent points where the straight edges meet the arcs. (x1,y1)-(x2,y2) is the
                // top edge, (x21,y21)-(x22,y22) the right, (x23,y23)-(x24,y24) the bottom and
                // (x25,y25)-(x26,y26) the left. Each edge is shortened by the radii at its ends.
                // Example: left 0, top 0, width 100, top radii 10: the top edge runs from (10,0)
                // to (90,0).
                float dx1 = left;
                float dy1 = top;
                x1 = dx1 + cornerRadiusTopLeft;
                y1 = dy1;
                x2 = dx1 + width - cornerRadiusTopRight;
                y2 = dy1;
                float x21 = dx1 + width;
                float y21 = dy1 + cornerRadiusTopRight;
                float x22 = dx1 + width;
                float y22 = dy1 + height - cornerRadiusBottomRight;
                float x23 = dx1 + width - cornerRadiusBottomRight;
                float y23 = dy1 + height;
                float x24 = dx1 + cornerRadiusBottomLeft;
                float y24 = dy1 + height;
                float x25 = dx1;
                float y25 = dy1 + height - cornerRadiusBottomLeft;
                float x26 = dx1;
                float y26 = dy1 + cornerRadiusTopLeft;
                // Bezier control points. They stay zero for a corner with radius 0, and the curve
                // for that corner is then skipped.
                float x11 = 0f;
                float y11 = 0f;
                float x12 = 0f;
                float y12 = 0f;
                float x13 = 0f;
                float y13 = 0f;
                float x15 = 0f;
                float y15 = 0f;
                float x17 = 0f;
                float y17 = 0f;
                float x18 = 0f;
                float y18 = 0f;
                float x19 = 0f;
                float y19 = 0f;
                float x20 = 0f;
                float y20 = 0f;
                float start, stop, sinStart, cosStart, sinStop, cosStop, s;
                // Each corner is one cubic Bezier approximating a quarter circle. s = 4/3 * (1 -
                // cos(θ/2)) / sin(θ/2) with θ = π/2 is about 0.5523, the handle length as a
                // fraction of the radius. The sines are negated because y grows downward here. The
                // arc centre is (x2, y21). Example with radius 10: the control points are (x2 +
                // 5.52, top) and (right, top + 4.48), and the curve ends at (right, top + 10).
                if (cornerRadiusTopRight > 0f)
                {
                    start = 0f;
                    stop = 1.5707964f;
                    sinStart = (float)Math.Sin(start);
                    cosStart = (float)Math.Cos(start);
                    sinStop = (float)Math.Sin(stop);
                    cosStop = (float)Math.Cos(stop);
                    s = 4f * (float)(1d - Math.Cos((stop - start) / 2f)) / (float)Math.Sin((stop - start) / 2f) / 3f;
                    x11 = cornerRadiusTopRight * (cosStop + s * sinStop);
                    y11 = -cornerRadiusTopRight * (sinStop - s * cosStop);
                    x13 = cornerRadiusTopRight * (cosStart - s * sinStart);
                    y13 = -cornerRadiusTopRight * (sinStart + s * cosStart);
                    x11 += x2;
                    y11 += y21;
                    x13 += x2;
                    y13 += y21;
                }
                // Bottom-right arc, angles 3π/2 to 2π, around the centre (x23, y22).
                if (cornerRadiusBottomRight > 0f)
                {
                    start = 4.712389f;
                    stop = 6.2831855f;
                    sinStart = (float)Math.Sin(start);
                    cosStart = (float)Math.Cos(start);
                    sinStop = (float)Math.Sin(stop);
                    cosStop = (float)Math.Cos(stop);
                    s = 4f * (float)(1d - Math.Cos((stop - start) / 2f)) / (float)Math.Sin((stop - start) / 2f) / 3f;
                    x15 = cornerRadiusBottomRight * (cosStop + s * sinStop);
                    y15 = -cornerRadiusBottomRight * (sinStop - s * cosStop);
                    x17 = cornerRadiusBottomRight * (cosStart - s * sinStart);
                    y17 = -cornerRadiusBottomRight * (sinStart + s * cosStart);
                    x15 += x23;
                    y15 += y22;
                    x17 += x23;
                    y17 += y22;
                }
                // Bottom-left arc, angles π to 3π/2, around the centre (x24, y25).
                if (cornerRadiusBottomLeft > 0f)
                {
                    start = 3.1415927f;
                    stop = 4.712389f;
                    sinStart = (float)Math.Sin(start);
                    cosStart = (float)Math.Cos(start);
                    sinStop = (float)Math.Sin(stop);
                    cosStop = (float)Math.Cos(stop);
                    s = 4f * (float)(1d - Math.Cos((stop - start) / 2f)) / (float)Math.Sin((stop - start) / 2f) / 3f;
                    x19 = cornerRadiusBottomLeft * (cosStop + s * sinStop);
                    y19 = -cornerRadiusBottomLeft * (sinStop - s * cosStop);
                    x20 = cornerRadiusBottomLeft * (cosStart - s * sinStart);
                    y20 = -cornerRadiusBottomLeft * (sinStart + s * cosStart);
                    x19 += x24;
                    y19 += y25;
                    x20 += x24;
                    y20 += y25;
                }
                // Top-left arc, angles π/2 to π, around the centre (x1, y26). Its curve ends at
                // (x1, y1), where the outline began.
                if (cornerRadiusTopLeft > 0f)
                {
                    start = 1.5707964f;
                    stop = 3.1415927f;
                    sinStart = (float)Math.Sin(start);
                    cosStart = (float)Math.Cos(start);
                    sinStop = (float)Math.Sin(stop);
                    cosStop = (float)Math.Cos(stop);
                    s = 4f * (float)(1d - Math.Cos((stop - start) / 2f)) / (float)Math.Sin((stop - start) / 2f) / 3f;
                    x18 = cornerRadiusTopLeft * (cosStop + s * sinStop);
                    y18 = -cornerRadiusTopLeft * (sinStop - s * cosStop);
                    x12 = cornerRadiusTopLeft * (cosStart - s * sinStart);
                    y12 = -cornerRadiusTopLeft * (sinStart + s * cosStart);
                    x18 += x1;
                    y18 += y26;
                    x12 += x1;
                    y12 += y26;
                }
                // Order: top edge, top-right arc, right edge, bottom-right arc, bottom edge,
                // bottom-left arc, left edge, top-left arc. At a zero-radius corner both tangent
                // points coincide, so two LineTo calls meet there without a curve.
                graphics.MoveTo(x1, y1);
                graphics.LineTo(x2, y2);
                if (cornerRadiusTopRight > 0f)
                    graphics.CurveTo(x11, y11, x13, y13, x21, y21);
                graphics.LineTo(x22, y22);
                if (cornerRadiusBottomRight > 0f)
                    graphics.CurveTo(x15, y15, x17, y17, x23, y23);
                graphics.LineTo(x24, y24);
                if (cornerRadiusBottomLeft > 0f)
                    graphics.CurveTo(x19, y19, x20, y20, x25, y25);
                graphics.LineTo(x26, y26);
                if (cornerRadiusTopLeft > 0f)
                    graphics.CurveTo(x18, y18, x12, y12, x1, y1);
                graphics.ClosePath();
            }
            // Ends the clip shape for both branches. The clip stays in force until the caller
            // restores its saved state.
            graphics.EndShape();
        }

        /// <summary>
        /// A null background draws nothing. Otherwise the brush fill comes first and the custom
        /// Drawing is painted over it; either may be absent.
        /// </summary>
        public static void DrawBackground(IGraphics graphics, float left, float top, float width, float height, 
                                            Background background)
        {
            if (background == null)
                return;

            if (background.Brush != null)
            {
                graphics.Brush = background.Brush;
                graphics.FillRectangle(left, top, width, height);
            }
            if (background.Drawing != null)
                background.Drawing.OnDraw(graphics, left, top, width, height);
        }

        /// <summary>
        /// Strokes the outline in the same clockwise order as ClipBounds. Consecutive sides and
        /// arcs are merged into one shape while they use the same Pen instance, compared by
        /// reference rather than by value. A new shape starts with MoveTo whenever the pen changes
        /// or a piece is missing. A side needs its Has flag and a pen. An arc needs a radius, the
        /// corner's Has flag and a pen on the corner.
        /// </summary>
        public static void DrawBorders(IGraphics graphics, float left, float top, float width, float height, 
                                Borders borders)
        {
            float cornerRadiusTopLeft = 0f;
            float cornerRadiusTopRight = 0f;
            float cornerRadiusBottomRight = 0f;
            float cornerRadiusBottomLeft = 0f;

            Corners corners = null;
            if (borders != null)
            {
                corners = borders.Corners;
                if (corners.HasTopLeft)
                    cornerRadiusTopLeft = corners.TopLeft.Radius;
                if (corners.HasTopRight)
                    cornerRadiusTopRight = corners.TopRight.Radius;
                if (corners.HasBottomRight)
                    cornerRadiusBottomRight = corners.BottomRight.Radius;
                if (corners.HasBottomLeft)
                    cornerRadiusBottomLeft = corners.BottomLeft.Radius;
            }
            float x1, x2, y1, y2;
            // Fast path: all corners are square and all four sides use the very same Pen object,
            // so one closed rectangle is drawn. Two equal but separate Pen objects fall through to
            // the general path.
            if (cornerRadiusTopLeft == 0f && cornerRadiusTopRight == 0f && cornerRadiusBottomRight == 0f && cornerRadiusBottomLeft == 0f && borders != null && borders.HasAll && 
                borders.Top.Pen != null &&
                (object)borders.Top.Pen == (object)borders.Right.Pen && (object)borders.Top.Pen == (object)borders.Bottom.Pen && (object)borders.Top.Pen == (object)borders.Left.Pen)
            {
                x1 = left;
                y1 = top;
                x2 = x1 + width;
                y2 = y1 + height;
                graphics.Pen = borders.Top.Pen;
                graphics.StartShape(PaintMode.Draw);
                graphics.MoveTo(x1, y1);
                graphics.LineTo(x2, y1);
                graphics.LineTo(x2, y2);
                graphics.LineTo(x1, y2);
                graphics.ClosePath();
                graphics.EndShape();
            }
            else
            {
                // Same tangent points as ClipBounds, but the control points are named differently:
                // x17/x19 top-left, x13/x16 top-right, x14/x15 bottom-right, x12/x18 bottom-left.
                float dx1 = left;
                float dy1 = top;
                x1 = dx1 + cornerRadiusTopLeft;
                y1 = dy1;
                x2 = dx1 + width - cornerRadiusTopRight;
                y2 = dy1;
                float x21 = dx1 + width;
                float y21 = dy1 + cornerRadiusTopRight;
                float x22 = dx1 + width;
                float y22 = dy1 + height - cornerRadiusBottomRight;
                float x23 = dx1 + width - cornerRadiusBottomRight;
                float y23 = dy1 + height;
                float x24 = dx1 + cornerRadiusBottomLeft;
                float y24 = dy1 + height;
                float x25 = dx1;
                float y25 = dy1 + height - cornerRadiusBottomLeft;
                float x26 = dx1;
                float y26 = dy1 + cornerRadiusTopLeft;
                float x12 = 0f;
                float y12 = 0f;
                float x13 = 0f;
                float y13 = 0f;
                float x14 = 0f;
                float y14 = 0f;
                float x15 = 0f;
                float y15 = 0f;
                float x16 = 0f;
                float y16 = 0f;
                float x17 = 0f;
                float y17 = 0f;
                float x18 = 0f;
                float y18 = 0f;
                float x19 = 0f;
                float y19 = 0f;
                float start, stop, sinStart, cosStart, sinStop, cosStop, s;
                if (cornerRadiusTopLeft > 0f)
                {
                    start = 1.5707964f;
                    stop = 3.1415927f;
                    sinStart = (float)Math.Sin(start);
                    cosStart = (float)Math.Cos(start);
                    sinStop = (float)Math.Sin(stop);
                    cosStop = (float)Math.Cos(stop);
                    s = 4f * (float)(1d - Math.Cos((stop - start) / 2f)) / (float)Math.Sin((stop - start) / 2f) / 3f;
                    x17 = cornerRadiusTopLeft * (cosStop + s * sinStop);
                    y17 = -cornerRadiusTopLeft * (sinStop - s * cosStop);
                    x19 = cornerRadiusTopLeft * (cosStart - s * sinStart);
                    y19 = -cornerRadiusTopLeft * (sinStart + s * cosStart);
                    x17 += x1;
                    y17 += y26;
                    x19 += x1;
                    y19 += y26;
                }
                if (cornerRadiusTopRight > 0f)
                {
                    start = 0f;
                    stop = 1.5707964f;
                    sinStart = (float)Math.Sin(start);
                    cosStart = (float)Math.Cos(start);
                    sinStop = (float)Math.Sin(stop);
                    cosStop = (float)Math.Cos(stop);
                    s = 4f * (float)(1d - Math.Cos((stop - start) / 2f)) / (float)Math.Sin((stop - start) / 2f) / 3f;
                    x13 = cornerRadiusTopRight * (cosStop + s * sinStop);
                    y13 = -cornerRadiusTopRight * (sinStop - s * cosStop);
                    x16 = cornerRadiusTopRight * (cosStart - s * sinStart);
                    y16 = -cornerRadiusTopRight * (sinStart + s * cosStart);
                    x13 += x2;
                    y13 += y21;
                    x16 += x2;
                    y16 += y21;
                }
                if (cornerRadiusBottomRight > 0f)
                {
                    start = 4.712389f;
                    stop = 6.2831855f;
                    sinStart = (float)Math.Sin(start);
                    cosStart = (float)Math.Cos(start);
                    sinStop = (float)Math.Sin(stop);
                    cosStop = (float)Math.Cos(stop);
                    s = 4f * (float)(1d - Math.Cos((stop - start) / 2f)) / (float)Math.Sin((stop - start) / 2f) / 3f;
                    x14 = cornerRadiusBottomRight * (cosStop + s * sinStop);
                    y14 = -cornerRadiusBottomRight * (sinStop - s * cosStop);
                    x15 = cornerRadiusBottomRight * (cosStart - s * sinStart);
                    y15 = -cornerRadiusBottomRight * (sinStart + s * cosStart);
                    x14 += x23;
                    y14 += y22;
                    x15 += x23;
                    y15 += y22;
                }
                if (cornerRadiusBottomLeft > 0f)
                {
                    start = 3.1415927f;
                    stop = 4.712389f;
                    sinStart = (float)Math.Sin(start);
                    cosStart = (float)Math.Cos(start);
                    sinStop = (float)Math.Sin(stop);
                    cosStop = (float)Math.Cos(stop);
                    s = 4f * (float)(1d - Math.Cos((stop - start) / 2f)) / (float)Math.Sin((stop - start) / 2f) / 3f;
                    x12 = cornerRadiusBottomLeft * (cosStop + s * sinStop);
                    y12 = -cornerRadiusBottomLeft * (sinStop - s * cosStop);
                    x18 = cornerRadiusBottomLeft * (cosStart - s * sinStart);
                    y18 = -cornerRadiusBottomLeft * (sinStart + s * cosStart);
                    x12 += x24;
                    y12 += y25;
                    x18 += x24;
                    y18 += y25;
                }
                // drawn means a shape is open and the next piece can extend it. empty means the
                // outline was broken somewhere, by a missing piece or a pen change. The last shape
                // must not be closed then, or ClosePath would draw a line back to a start point
                // that this pen never owned.
                bool drawn = false; bool empty = false;
                if (borders != null && borders.HasTop && borders.Top.Pen != null)
                {
                    graphics.Pen = borders.Top.Pen;
                    graphics.StartShape(PaintMode.Draw);
                    drawn = true;
                    graphics.MoveTo(x1, y1);
                    graphics.LineTo(x2, y2);
                }
                else
                    empty = true;
                // The arc extends the open top line only if the top side uses the same pen
                // instance. Otherwise that line is ended and the arc starts its own shape at (x2,
                // y2).
                if (cornerRadiusTopRight > 0f && corners != null && corners.HasTopRight && corners.TopRight.Pen != null)
                {
                    if (drawn && (borders == null || !borders.HasTop || (object)borders.Top.Pen != (object)corners.TopRight.Pen))
                    {
                        graphics.EndShape();
                        drawn = false;
                        empty = true;
                    }
                    if (!drawn)
                    {
                        graphics.Pen = corners.TopRight.Pen;
                        graphics.StartShape(PaintMode.Draw);
                        drawn = true;
                        graphics.MoveTo(x2, y2);
                    }
                    graphics.CurveTo(x13, y13, x16, y16, x21, y21);
                }
                else
                {
                    // A rounded corner without a pen leaves a gap, so the open shape must end.
                    // With radius 0 there is no gap, and the shape stays open for the right side.
                    if (drawn && cornerRadiusTopRight > 0f)
                    {
                        graphics.EndShape();
                        drawn = false;
                        empty = true;
                    }
                }
                if (borders != null && borders.HasRight && borders.Right.Pen != null)
                {
                    if (drawn)
                    {
                        // The right side continues the shape only if the previous piece used its
                        // pen: the corner's pen when the corner is rounded, the top side's pen
                        // when it is square.
                        if ((cornerRadiusTopRight > 0f && (!borders.HasRight || corners == null || (object)borders.Right.Pen != (object)corners.TopRight.Pen)) ||
                            (cornerRadiusTopRight == 0f && (!borders.HasRight || !borders.HasTop || (object)borders.Right.Pen != (object)borders.Top.Pen)))
                        {
                            graphics.EndShape();
                            drawn = false;
                            empty = true;
                        }
                    }
                    if (!drawn)
                    {
                        graphics.Pen = borders.Right.Pen;
                        graphics.StartShape(PaintMode.Draw);
                        drawn = true;
                        graphics.MoveTo(x21, y21);
                    }
                    graphics.LineTo(x22, y22);
                }
                else
                {
                    // No right side: any open shape ends and the outline counts as broken.
                    if (drawn)
                    {
                        graphics.EndShape();
                        drawn = false;
                    }
                    empty = true;
                }
                if (cornerRadiusBottomRight > 0f && corners != null && corners.HasBottomRight && corners.BottomRight.Pen != null)
                {
                    // Joins the open right side only if the right side uses this corner's pen.
                    if (drawn && (borders == null || !borders.HasRight || (object)borders.Right.Pen != (object)corners.BottomRight.Pen))
                    {
                        graphics.EndShape();
                        drawn = false;
                        empty = true;
                    }
                    if (!drawn)
                    {
                        graphics.Pen = corners.BottomRight.Pen;
                        graphics.StartShape(PaintMode.Draw);
                        drawn = true;
                        graphics.MoveTo(x22, y22);
                    }
                    graphics.CurveTo(x14, y14, x15, y15, x23, y23);
                }
                else
                {
                    if (drawn && cornerRadiusBottomRight > 0f)
                    {
                        graphics.EndShape();
                        drawn = false;
                        empty = true;
                    }
                }
                if (borders != null && borders.HasBottom && borders.Bottom.Pen != null)
                {
                    if (drawn)
                    {
                        // The bottom side continues from the bottom-right corner's pen when that
                        // corner is rounded, or from the right side's pen when it is square.
                        if ((cornerRadiusBottomRight > 0f && (corners == null || !corners.HasBottomRight || (object)borders.Bottom.Pen != (object)corners.BottomRight.Pen)) ||
                            (cornerRadiusBottomRight == 0f && (!borders.HasRight || (object)borders.Bottom.Pen != (object)borders.Right.Pen)))
                        {
                            graphics.EndShape();
                            drawn = false;
                            empty = true;
                        }
                    }
                    if (!drawn)
                    {
                        graphics.Pen = borders.Bottom.Pen;
                        graphics.StartShape(PaintMode.Draw);
                        drawn = true;
                        graphics.MoveTo(x23, y23);
                    }
                    graphics.LineTo(x24, y24);
                }
                else
                {
                    if (drawn)
                    {
                        graphics.EndShape();
                        drawn = false;
                    }
                    empty = true;
                }
                if (cornerRadiusBottomLeft > 0f && corners != null && corners.HasBottomLeft && corners.BottomLeft.Pen != null)
                {
                    // Joins the open bottom side only if the bottom side uses this corner's pen.
                    if (drawn && (borders == null || !borders.HasBottom || (object)borders.Bottom.Pen != (object)corners.BottomLeft.Pen))
                    {
                        graphics.EndShape();
                        drawn = false;
                        empty = true;
                    }
                    if (!drawn)
                    {
                        graphics.Pen = corners.BottomLeft.Pen;
                        graphics.StartShape(PaintMode.Draw);
                        drawn = true;
                        graphics.MoveTo(x24, y24);
                    }
                    graphics.CurveTo(x12, y12, x18, y18, x25, y25);
                }
                else
                {
                    if (drawn && cornerRadiusBottomLeft > 0f)
                    {
                        graphics.EndShape();
                        drawn = false;
                        empty = true;
                    }
                }
                if (borders != null && borders.HasLeft && borders.Left.Pen != null)
                {
                    if (drawn)
                    {
                        // The left side continues from the bottom-left corner's pen when that
                        // corner is rounded, or from the bottom side's pen when it is square.
                        if ((cornerRadiusBottomLeft > 0f && (corners == null || !corners.HasBottomLeft || (object)borders.Left.Pen != (object)corners.BottomLeft.Pen)) ||
                            (cornerRadiusBottomLeft == 0f && (!borders.HasBottom || (object)borders.Left.Pen != (object)borders.Bottom.Pen)))
                        {
                            graphics.EndShape();
                            drawn = false;
                            empty = true;
                        }
                    }
                    if (!drawn)
                    {
                        graphics.Pen = borders.Left.Pen;
                        graphics.StartShape(PaintMode.Draw);
                        drawn = true;
                        graphics.MoveTo(x25, y25);
                    }
                    graphics.LineTo(x26, y26);
                }
                else
                {
                    if (drawn)
                    {
                        graphics.EndShape();
                        drawn = false;
                    }
                    empty = true;
                }
                if (cornerRadiusTopLeft > 0f && corners != null && corners.HasTopLeft && corners.TopLeft.Pen != null)
                {
                    // The last arc ends at (x1, y1), the point where the top line began.
                    if (drawn && (borders == null || !borders.HasLeft || (object)borders.Left.Pen != (object)corners.TopLeft.Pen))
                    {
                        graphics.EndShape();
                        drawn = false;
                        empty = true;
                    }
                    if (!drawn)
                    {
                        graphics.Pen = corners.TopLeft.Pen;
                        graphics.StartShape(PaintMode.Draw);
                        drawn = true;
                        graphics.MoveTo(x26, y26);
                    }
                    graphics.CurveTo(x17, y17, x19, y19, x1, y1);
                }
                else
                {
                    if (drawn && cornerRadiusTopLeft > 0f)
                    {
                        graphics.EndShape();
                        drawn = false;
                        empty = true;
                    }
                }
                // When empty is still false, the top side was drawn first from (x1, y1) and every
                // later piece extended that one shape. ClosePath then joins the end to the start.
                // Example: four rounded corners and four sides all using one pen form a single
                // closed shape.
                if (drawn)
                {
                    if (!empty)
                        graphics.ClosePath();
                    graphics.EndShape();
                }
            }
        }
    }
}
