using System;

using Infragistics.Documents.Reports.Graphics;




namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Represents the background of a table, row, cell or column
	/// </summary>
	public class Background
	{
		#region Fields

		/// <summary>
		/// Both fields are set only by the constructors, so a Background never changes once built,
		/// and either field may be null.
		/// </summary>
		private Brush   _brush;
		private IDrawing _drawing;

		#endregion Fields


		#region Constructors

		/// <summary>
		/// Cunstructs a new instance of the Background property holding object
		/// </summary>
		public Background()
		{
		}

		/// <summary>
		/// Cunstructs a new instance of the Background property holding object
		/// </summary>
		public Background(Color color)
		{
			// This check only matters when Color is a reference type; it rejects a null color
			// before a brush is built.
			if (color == null) throw new ArgumentNullException("color");

			_brush = new SolidColorBrush(color);
		}


		/// <summary>
		/// Cunstructs a new instance of the Background property holding object
		/// </summary>
		public Background(Brush brush)
		{
			// A null brush is kept as is, and the Brush property then returns null.
			_brush = brush;
		}


		/// <summary>
		/// Cunstructs a new instance of the Background property holding object
		/// </summary>
		public Background(Brush brush, IDrawing drawing)
		{
			_brush = brush;
			_drawing = drawing;
		}


		#endregion Constructors


		#region Properties

		/// <summary>
		/// Gets the brush of the background
		/// </summary>
		public Brush Brush
		{
			get { return _brush; }
		}

		/// <summary>
		/// Gets the drawing of the cell background
		/// </summary>
		public IDrawing Drawing
		{
			get { return _drawing; }
		}

		#endregion Properties

	} // Background
} // namespace Infragistics.Documents.Reports.Report
