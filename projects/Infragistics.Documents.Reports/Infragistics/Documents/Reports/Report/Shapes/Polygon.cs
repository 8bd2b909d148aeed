using System;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Shapes;

namespace Infragistics.Documents.Reports.Report.Shapes
{
	/// <summary>
	/// Represents a Polygon element.
	/// </summary>
    /// <seealso cref="T:Infragistics.Documents.Reports.Report.Shapes.IPolygon"/>
    class Polygon : Element, IPolygon
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public Polygon(Report report)
            : base(report)
        {
        }

		#region Fields

		private Pen		_pen = null;
		private Brush	_brush = null;

		/// <summary>
		/// Stays null until Points is set; the setter only accepts arrays of three or more
		/// vertices.
		/// </summary>
		Point[]			_points = null;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets brush instance used to fill the polygon.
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
		/// Gets or sets pen instance used to draw the polygon.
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
		/// Gets or sets collection of points (vertices) defining the polygon shape.
		/// </summary>
		public Point[] Points
		{
			get
			{
				return _points;
			}
			set
			{
				#region Check

				if (value == null)
					throw new ArgumentNullException();
				// Fewer than three vertices cannot enclose an area, so such arrays are rejected.
				if (value.Length < 3)
					throw new ArgumentOutOfRangeException(null, "[3, ...]");

				#endregion

				// The caller's array is stored as given, so later edits to it change the polygon.
				_points = value;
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
			// The polygon area spans the whole scene; the vertices are not used for measuring.
			PolygonArea area = null;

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

					area = new PolygonArea(this);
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
                return ElementType.ShapesPolygon;
            }
        }

        #endregion
    }
}
