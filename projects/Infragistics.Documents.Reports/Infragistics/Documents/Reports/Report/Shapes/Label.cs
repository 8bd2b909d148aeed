using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Shapes;

namespace Infragistics.Documents.Reports.Report.Shapes
{
    /// <summary>
    /// Represents a Label element.
    /// </summary>
    /// <seealso cref="T:Infragistics.Documents.Reports.Report.Shapes.ILabel"/>
    class Label : Element, ILabel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Label(Report report)
            : base(report)
        {
        }

        #region Fields

        /// <summary>
        /// Font, brush and text stay null until set; nothing in this class fills in defaults.
        /// </summary>
        private Font _font = null;
        private Brush _brush = null;

        private float _x = 0f;
        private float _y = 0f;
        private string _text = null;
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
        /// Gets or sets brush instance used to draw the text of the label.
        /// </summary>
        public Brush Brush
        {
            get
            {
                return _brush;
            }
            set
            {
                _brush = value;
            }
        }

        /// <summary>
        /// Gets or sets font instance used to draw the text of the label.
        /// </summary>
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        /// <summary>
        /// Gets or sets label text.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Gets or sets left side location of the label.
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
        /// Gets or sets top side location of the label.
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
            // The label area covers the whole scene of the composition; X and Y are not used
            // during measuring.
            LabelArea area = null;

            while (true)
            {
                switch (_state)
                {
                        #region Start

                    // Measure mode is ignored, so a label never causes a page or content break.
                    case MeasureState.Start:

                        _state = MeasureState.Create;
                        break;

                        #endregion

                        #region Create

                    case MeasureState.Create:

                        area = new LabelArea(this);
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

                        // Once End is reached, further calls return Ok without adding a second
                        // area until the state is reset.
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
                return ElementType.ShapesLabel;
            }
        }

        #endregion
    }
}
