using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Shapes;

namespace Infragistics.Documents.Reports.Report.Shapes
{
    /// <summary>
    /// Represents an Arc element.
    /// </summary>
    /// <seealso cref="T:Infragistics.Documents.Reports.Report.Shapes.IArc"/>
    class Arc : Element, IArc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Arc(Report report)
            : base(report)
        {
        }

        #region Fields

        /// <summary>
        /// Geometry is stored as a bounding rectangle plus start and end angles; measuring does not
        /// read these values.
        /// </summary>
        private Pen _pen = null;

        private float _x = 0f;
        private float _y = 0f;
        private float _width = 0f;
        private float _height = 0f;

        private float _startAngle = 0f;
        private float _endAngle = 0f;
        private float _angle = 0f;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets rotation angle of the element in degrees. Default is 0.
        /// </summary>
        public float Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
            }
        }

        /// <summary>
        /// Gets or sets the end angle for the arc in degrees.
        /// </summary>
        public float EndAngle
        {
            get
            {
                return _endAngle;
            }
            set
            {
                _endAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets bounding rectangle height.
        /// </summary>
        public float Height
        {
            get
            {
                return _height;
            }
            set
            {
                #region Check

                // Negative sizes are rejected; zero is allowed and gives an empty bounding
                // rectangle.
                if (value < 0)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                #endregion

                _height = value;
            }
        }

        /// <summary>
        /// Gets or sets pen instance used to draw the arc.
        /// </summary>
        public Pen Pen
        {
            get
            {
                return _pen;
            }
            set
            {
                _pen = value;
            }
        }

        /// <summary>
        /// Gets or sets the start angle for the arc in degrees.
        /// </summary>
        public float StartAngle
        {
            get
            {
                return _startAngle;
            }
            set
            {
                _startAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets bounding rectangle width.
        /// </summary>
        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                #region Check

                if (value < 0)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                #endregion

                _width = value;
            }
        }

        /// <summary>
        /// Gets or sets left side location of the bounding rectangle.
        /// </summary>
        public float X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        /// <summary>
        /// Gets or sets top side location of the bounding rectangle.
        /// </summary>
        public float Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Core method which covers the element.
        /// </summary>
        /// <param name="composition">Composition in which the element should be measured (and possibly later layouted).</param>
        /// <param name="graphics">Graphics used for measuring the elements.</param>
        /// <param name="mode">Measure mode.</param>
        /// <returns>Result of the measure process.</returns>
        public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
        {
            // The arc takes the whole scene of the composition; its own X, Y and size are not used
            // for layout here.
            ArcArea area = null;

            while (true)
            {
                switch (_state)
                {
                    #region Start

                    case MeasureState.Start:

                        // Every mode follows the same Start, Create, Layout, End path, so an arc
                        // never returns a break and is always placed in one pass.
                        _state = MeasureState.Create;
                        break;

                    #endregion

                    #region Create

                    case MeasureState.Create:

                        area = new ArcArea(this);
                        area.Parent = composition;
                        area.Left = composition.Scene.Left;
                        area.Top = composition.Scene.Top;
                        area.Width = composition.Scene.Width;
                        area.Height = composition.Scene.Height;
                        area.ResetScene();

                        _state = MeasureState.Layout;
                        break;

                    #endregion

                    #region Layout

                    case MeasureState.Layout:

                        // The area is only added in Layout, after it was sized to the scene in
                        // Create.
                        composition.Content.Add(area);

                        _state = MeasureState.End;
                        break;

                    #endregion

                    #region End

                    case MeasureState.End:

                        return MeasureResult.Ok;

                    #endregion
                }
            }
        }

        #endregion

        #region GetCenter

        /// <summary>
        /// Center of the bounding rectangle; example: X 10, width 40 gives center x 30.
        /// </summary>
        public Point GetCenter()
        {
            float x = _x + _width / 2f;
            float y = _y + _height / 2f;
            return new Point(x, y);
        }

        #endregion

        #region Process

        /// <summary>
        /// Accepts a visitor who can modify the element.
        /// </summary>
        /// <param name="visitor">Visitor to accept.</param>
        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            visitor.Exit(this);
        }

        #endregion

        #region ElementType

        /// <summary>
        /// Returns type of this element.
        /// </summary>
        public override ElementType Type
        {
            get
            {
                return ElementType.ShapesArc;
            }
        }

        #endregion
    }
}
