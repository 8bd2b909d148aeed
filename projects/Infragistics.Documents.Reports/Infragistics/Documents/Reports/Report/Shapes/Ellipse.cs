using System;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Shapes;

namespace Infragistics.Documents.Reports.Report.Shapes
{
	/// <summary>
	/// Represents an Ellipse element.
	/// </summary>
    /// <seealso cref="T:Infragistics.Documents.Reports.Report.Shapes.IEllipse"/>
    class Ellipse : Element, IEllipse
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public Ellipse(Report report)
            : base(report)
        {
        }

		#region Fields

		private Pen		_pen = null;
		private Brush	_brush = null;

		/// <summary>
		/// Position and size describe the bounding rectangle of the ellipse; only Width and Height
		/// are checked against negatives.
		/// </summary>
		private float	_x = 0;
		private float	_y = 0;
		private float	_width = 0;
		private float	_height = 0;
		private float	_angle = 0;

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
		/// Gets or sets brush instance used to fill the ellipse.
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

				if (value < 0)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				#endregion

				_height = value;
			}
		}


		/// <summary>
		/// Gets or sets pen instance used to draw the ellipse.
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
			// The ellipse area takes the whole scene and never reports a break.
			EllipseArea area = null;

			while (true)
			{
				switch (_state)
				{
					#region Start

					case MeasureState.Start:
						
					_state = MeasureState.Create;	
					break;

					#endregion

					#region Create

					case MeasureState.Create:

					area = new EllipseArea(this);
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
		/// Center of the bounding rectangle; example: Y 20, height 10 gives center y 25.
		/// </summary>
		public Point GetCenter()
		{
			float x = _x + _width / 2;
			float y = _y + _height / 2;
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
                return ElementType.ShapesEllipse;
            }
        }

        #endregion
    }
}
