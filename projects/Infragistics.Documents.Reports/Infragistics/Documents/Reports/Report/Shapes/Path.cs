using System;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Shapes;


namespace Infragistics.Documents.Reports.Report.Shapes
{
	/// <summary>
	/// Represents a Path element.
	/// </summary>
    /// <seealso cref="T:Infragistics.Documents.Reports.Report.Shapes.IPath"/>
	class Path : Element, IPath
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public Path(Report report)
			: base(report)
		{
			// The path data is created once here and exposed read-only, so shapes are built
			// through MoveTo, LineTo, CurveTo and ClosePath on this instance.
			_data = new Graphics.Path();
		}


		#region Fields

		private Pen		_pen = null;
		private Brush	_brush = null;
		private Graphics.Path _data = null;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets brush instance used to fill the path.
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
		/// Gets discription of the path shape.
		/// </summary>
		public Graphics.Path Data
		{
			// No setter exists; callers change the returned instance instead of replacing it.
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Gets or sets pen instance used to draw the path.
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

		#endregion

		#region Methods

		/// <summary>
		/// Closes the last path added.
		/// </summary>
		public void ClosePath()
		{
			_data.ClosePath();
		}


		/// <summary>
		/// Adds a curve between current point and the new point (x3, y3).
		/// </summary>
		/// <param name="x1">x-axis intermediate point #1.</param>
		/// <param name="y1">y-axis intermediate point #1.</param>
		/// <param name="x2">x-axis intermediate point #2.</param>
		/// <param name="y2">y-axis intermediate point #2.</param>
		/// <param name="x3">x-axis of the new point.</param>
		/// <param name="y3">y-axis of the new point.</param>
		public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
		{
			_data.CurveTo(x1, y1, x2, y2, x3, y3);
		}


		/// <summary>
		/// Moves from current cursor position to a new location.
		/// </summary>
		/// <param name="x">x-axis location of the new point.</param>
		/// <param name="y">y-axis location of the new point.</param>
		public void LineTo(float x, float y)
		{
			_data.LineTo(x, y);
		}


		/// <summary>
		/// Sets a new initial cursor position.
		/// </summary>
		/// <param name="x">x-axis of the new point.</param>
		/// <param name="y">y-axis of the new point</param>
		public void MoveTo(float x, float y)
		{
			_data.MoveTo(x, y);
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
			// The path area spans the whole scene of the composition regardless of the path's own
			// extent.
			PathArea area = null;

			while (true)
			{
				switch (_state)
				{
					#region Start

					case MeasureState.Start:
						
					// The mode is ignored, so a path never breaks across pages.
					_state = MeasureState.Create;	
					break;

					#endregion

					#region Create

					case MeasureState.Create:

					area = new PathArea(this);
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
                return ElementType.ShapesPath;
            }
        }

        #endregion
    }
}
