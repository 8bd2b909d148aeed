using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// The ordered command list; playback and conversion depend on its order.
	/// </summary>
	internal class CommandCollection : List<IPathCommand>
	{
		public CommandCollection()
		{
		}
	}

	/// <summary>
	/// Holds no data, so a clone is just a new instance.
	/// </summary>
	internal class ClosePathCommand : IPathCommand
	{
		#region Properties

		public CommandType Type
		{ 
			get 
			{
				return CommandType.ClosePath;
			} 
		}

		#endregion // Properties
		#region IPathCommand members

		public IPathCommand Clone()
		{ 
			return new ClosePathCommand();
		}

		#endregion // IPathCommand members
	}

	/// <summary>
	/// A cubic Bezier: two control points and an end point. The start point is the previous
	/// command's end.
	/// </summary>
	internal class CurveToCommand : IPathCommand
	{
		#region Member variables

		private float	_x1;
		private float	_y1;
		private float	_x2;
		private float	_y2;
		private float	_x3;
		private float	_y3;

		#endregion // Member variables

		#region Constructor

		/// <summary>
		/// Stores the values as given; later code reads X3 and Y3 as the new current point.
		/// </summary>
		public CurveToCommand(float x1, float y1, float x2, float y2, float x3, float y3)
		{
			_x1 = x1;
			_y1 = y1;
			_x2 = x2;
			_y2 = y2;
			_x3 = x3;
			_y3 = y3;
		}

		#endregion // Constructor

		#region Properties

		public CommandType Type
		{
			get
			{
				return CommandType.CurveTo;
			} 
		}

		public float X1
		{
			get
			{
				return _x1;
			} 
		}

		public float X2
		{ 
			get
			{
				return _x2;
			} 
		}

		public float X3
		{ 
			get
			{
				return _x3;
			} 
		}

		public float Y1
		{ 
			get
			{
				return _y1;
			} 
		}

		public float Y2
		{ 
			get
			{
				return _y2;
			} 
		}

		public float Y3
		{ 
			get
			{
				return _y3;
			} 
		}

		#endregion // Properties

		#region IPathCommand members

		/// <summary>
		/// Copies all six values, so editing a clone never touches the original.
		/// </summary>
		public IPathCommand Clone()
		{
			return new CurveToCommand(_x1, _y1, _x2, _y2, _x3, _y3);
		}

		#endregion // IPathCommand members
	}

	internal class LineToCommand : IPathCommand
	{
		#region Member variables

		private float	_x;
		private float	_y;

		#endregion // Member variables

		#region Constructor

		public LineToCommand(float x, float y)
		{
			_x = x;
			_y = y;
		}

		#endregion // Constructor

		#region Properties

		public CommandType Type
		{ 
			get
			{
				return CommandType.LineTo;
			} 
		}

		public float X
		{
			get
			{
				return _x;
			} 
		}

		public float Y
		{ 
			get
			{
				return _y;
			} 
		}

		#endregion // Properties

		#region IPathCommand members

		public IPathCommand Clone()
		{ 
			return new LineToCommand(_x, _y);
		}

		#endregion // IPathCommand members
	}

	internal class MoveToCommand : IPathCommand
	{
		#region Member variables

		private float	_x;
		private float	_y;

		#endregion // Member variables

		#region Constructor

		public MoveToCommand(float x, float y)
		{
			_x = x;
			_y = y;
		}

		#endregion // Constructor

		#region Properties

		public CommandType Type
		{ 
			get
			{
				return CommandType.MoveTo;
			} 
		}

		public float X
		{
			get
			{
				return _x;
			} 
		}

		public float Y
		{
			get
			{
				return _y;
			} 
		}

		#endregion // Properties

		#region IPathCommand members

		public IPathCommand Clone()
		{
			return new MoveToCommand(_x, _y);
		}

		#endregion // IPathCommand members
	}

	/// <summary>
	/// Defines a vector-graphics path that consists of lines and curves.
	/// </summary>
	public class Path
	{
		#region Member variables

		private FillMode		_mode;
		private CommandCollection _commands;

		#endregion // Member variables

		#region Constructor

		/// <summary>
		/// Creates a new instance of the <b>GraphicsPath</b> class.
		/// </summary>
		public Path()
		{
			_mode = FillMode.Alternate;
			_commands = new CommandCollection();
		}

		/// <summary>
		/// Creats a new instance of the <b>GraphicsPath</b> class from a native GraphicsPath object.
		/// </summary>
		/// <param name="path">The native GraphicsPath object from which to initialize.</param>
		public Path(System.Drawing.Drawing2D.GraphicsPath path)
			: this()
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (path.FillMode == System.Drawing.Drawing2D.FillMode.Alternate)
				_mode = FillMode.Alternate;
			else
				_mode = FillMode.Winding;

			// Walks the native point array. Each command consumes the points it uses: one for a
			// move or line, three for a curve.
			int p = 0;
			int c = path.PointCount;

			byte[] types = path.PathTypes;
			System.Drawing.PointF[] points = path.PathPoints;

			while (p < c)
			{
				byte type = types[p];

				// The low three bits give the point type; bit 0x80, tested separately below on the
				// command's last point, appends a ClosePath after the command's points.
				switch (type & 0x07)
				{
					case 0: // MoveTo
						{
							System.Drawing.PointF p1 = points[p++];
							this.MoveTo(p1.X, p1.Y);
						} 
						break;
					case 1: // LineTo
						{
							System.Drawing.PointF p1 = points[p++];
							this.LineTo(p1.X, p1.Y);
						} 
						break;
					case 3: // CurveTo
						{
							System.Drawing.PointF p1 = points[p++];
							System.Drawing.PointF p2 = points[p++];
							System.Drawing.PointF p3 = points[p++];
							this.CurveTo(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
						}
						break;
				}

				// The ClosePath is added after the point it is attached to, so the figure closes
				// only after that segment.
				if ((types[p - 1] & 0x80) == 0x80)
					this.ClosePath();
			}
		}

		#endregion // Constructors

		#region Properties

		internal CommandCollection Commands
		{
			get
			{
				return _commands;
			} 
		}

		/// <summary>
		/// Gets or sets the <see cref="FillMode"/> used for rendering the path.
		/// </summary>
		public FillMode Mode
		{
			get
			{
				return _mode;
			} 
			set
			{
				_mode = value;
			} 
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Clones this instance of the <see cref="Path"/> class.
		/// </summary>
		public Path Clone()
		{
			// Makes a deep copy: every command is cloned, so editing either path leaves the other
			// unchanged.
			Path path = new Path();
			path.Mode = _mode;

			foreach (IPathCommand command in _commands)
			{
				path.Commands.Add(command.Clone());
			}

			return path;
		}

		/// <summary>
		/// Ends the current figure and closes it.
		/// </summary>
		public void ClosePath()
		{ 
			_commands.Add(new ClosePathCommand());
		}

		/// <summary>
		/// Appends an Bezier curve to the end of the current figure.
		/// </summary>
		/// <param name="x1">The x-coordinate of the first control point for the Bezier curve.</param>
		/// <param name="y1">The y-coordinate of the first control point for the Bezier curve.</param>
		/// <param name="x2">The x-coordinate of the second control point for the Bezier curve.</param>
		/// <param name="y2">The y-coordinate of the second control point for the Bezier curve.</param>
		/// <param name="x3">The x-coordinate of the ending point for the Bezier curve.</param>
		/// <param name="y3">The y-coordinate of the ending point for the Bezier curve.</param>
		public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
		{ 
			_commands.Add(new CurveToCommand(x1, y1, x2, y2, x3, y3));
		}

		/// <summary>
		/// Returns the bounds of the path.
		/// </summary>
		public Rectangle GetBounds()
		{
			float minX = 0;
			float minY = 0;
			float maxX = 0;
			float maxY = 0;
			// The first point-bearing command seeds the bounds. An empty path, or one with only
			// ClosePath commands, gives a zero rectangle at the origin.
			bool initial = true;

			foreach (IPathCommand command in _commands)
			{
				switch (command.Type)
                {
					case CommandType.MoveTo:
						{
							MoveToCommand mt = (MoveToCommand)command;
							if (initial)
							{
								minX = mt.X;
								minY = mt.Y;
								maxX = minX;
								maxY = minY;
								initial = false;
							}
							else
							{
								minX = Math.Min(minX, mt.X);
								minY = Math.Min(minY, mt.Y);
								maxX = Math.Max(maxX, mt.X);
								maxY = Math.Max(maxY, mt.Y);
							}
						}
						break;
					case CommandType.LineTo:
						{
							LineToCommand lt = (LineToCommand)command;
							if (initial)
							{
								minX = lt.X;
								minY = lt.Y;
								maxX = minX;
								maxY = minY;
								initial = false;
							}
							else
							{
								minX = Math.Min(minX, lt.X);
								minY = Math.Min(minY, lt.Y);
								maxX = Math.Max(maxX, lt.X);
								maxY = Math.Max(maxY, lt.Y);
							}
						}
						break;
					case CommandType.CurveTo:
						{
							CurveToCommand ct = (CurveToCommand)command;
							if (initial)
							{
								minX = ct.X1;
								minY = ct.Y1;
								maxX = minX;
								maxY = minY;
								initial = false;
							}
							else
							{
								minX = Math.Min(minX, ct.X1);
								minY = Math.Min(minY, ct.Y1);
								maxX = Math.Max(maxX, ct.X1);
								maxY = Math.Max(maxY, ct.Y1);

								minX = Math.Min(minX, ct.X2);
								minY = Math.Min(minY, ct.Y2);
								maxX = Math.Max(maxX, ct.X2);
								maxY = Math.Max(maxY, ct.Y2);

								minX = Math.Min(minX, ct.X3);
								minY = Math.Min(minY, ct.Y3);
								maxX = Math.Max(maxX, ct.X3);
								maxY = Math.Max(maxY, ct.Y3);
							}
						}
						break;
				}
			}

            // Width and height are never negative, because max is never less than min.
            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		/// Appends a line to the end of the current figure. The line is drawn from the current point to the specified point.
		/// </summary>
		/// <param name="x">The x-coordinate of the end of the line.</param>
		/// <param name="y">The y-coordinate of the end of the line.</param>
		public void LineTo(float x, float y)
		{ 
			_commands.Add(new LineToCommand(x, y));
		}

		/// <summary>
		/// Sets the current point to the specified point.
		/// </summary>
		/// <param name="x">The x-coordinate of the new current point.</param>
		/// <param name="y">The y-coordinate of the new current point.</param>
		public void MoveTo(float x, float y)
		{
			_commands.Add(new MoveToCommand(x, y));
		}

		/// <summary>
		/// Playback the path to a <see cref="IGraphics"/> object.
		/// </summary>
		/// <param name="graphics">The <see cref="IGraphics"/> object playback the path to.</param>
		public void Playback(IGraphics graphics)
		{
			// Tracks whether a figure is open. sfx/sfy hold the figure's start point; lfx/lfy hold
			// the current point.
			bool contour = false;

			float sfx = 0;
			float sfy = 0;
			float lfx = 0;
			float lfy = 0;

			foreach (IPathCommand command in _commands)
			{
				switch (command.Type)
                {
					case CommandType.MoveTo:
						{
							MoveToCommand cmd = (MoveToCommand)command;

							// Every MoveTo reaches graphics and starts a new figure, so the next
							// segment starts there.
							sfx = cmd.X;
							sfy = cmd.Y;

							graphics.MoveTo(sfx, sfy);
							contour = true;

							lfx = cmd.X;
							lfy = cmd.Y;
						}
						break;
					case CommandType.LineTo:
						{
							LineToCommand cmd = (LineToCommand)command;

							// A segment with no open figure starts one at the current point, which
							// is (0,0) before any command.
							if (!contour)
							{
								graphics.MoveTo(lfx, lfy);
								contour = true;
							}
				
							graphics.LineTo(cmd.X, cmd.Y);

							lfx = cmd.X;
							lfy = cmd.Y;
						}
						break;
					case CommandType.CurveTo:
						{
							CurveToCommand cmd = (CurveToCommand)command;

							if (!contour)
							{
								graphics.MoveTo(lfx, lfy);
								contour = true;
							}

							graphics.CurveTo(cmd.X1, cmd.Y1, cmd.X2, cmd.Y2, cmd.X3, cmd.Y3);

							lfx = cmd.X3;
							lfy = cmd.Y3;
						}
						break;
					case CommandType.ClosePath:
						{
							if (contour)
							{
								// Draws an explicit line back to the start before closing. The
								// current point then returns to the start, so a following segment
								// begins there.
								graphics.LineTo(sfx, sfy);
								graphics.ClosePath();
								contour = false;
							}

							lfx = sfx;
							lfy = sfy;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Converts the path to its natively defined equivalent.
		/// </summary>
		public System.Drawing.Drawing2D.GraphicsPath ToNative()
		{
			// Mirrors Playback, but GDI+ segments need explicit start points, so the current point
			// is passed to every AddLine and AddBezier.
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

			bool contour = false;

			float sfx = 0;
			float sfy = 0;
			float lfx = 0;
			float lfy = 0;

			foreach (IPathCommand command in _commands)
			{
				switch (command.Type)
				{
					case CommandType.MoveTo:
						{
							MoveToCommand cmd = (MoveToCommand)command;

							sfx = cmd.X;
							sfy = cmd.Y;

							path.StartFigure();
							contour = true;

							lfx = cmd.X;
							lfy = cmd.Y;
						}
						break;
					case CommandType.LineTo:
						{
							LineToCommand cmd = (LineToCommand)command;

							if (!contour)
							{
								path.StartFigure();
								contour = true;
							}

							// Each segment starts at lfx/lfy; forgetting to update them afterwards
							// would disconnect the next segment.
							path.AddLine(lfx, lfy, cmd.X, cmd.Y);

							lfx = cmd.X;
							lfy = cmd.Y;
						}
						break;
					case CommandType.CurveTo:
						{
							CurveToCommand cmd = (CurveToCommand)command;

							if (!contour)
							{
								path.StartFigure();
								contour = true;
							}

							path.AddBezier(lfx, lfy, cmd.X1, cmd.Y1, cmd.X2, cmd.Y2, cmd.X3, cmd.Y3);

							lfx = cmd.X3;
							lfy = cmd.Y3;
						}
						break;
					case CommandType.ClosePath:
						{
							if (contour)
							{
								// Adds the closing edge explicitly before CloseFigure, as Playback
								// does.
								path.AddLine(lfx, lfy, sfx, sfy);
								path.CloseFigure();
								contour = false;
							}

							lfx = sfx;
							lfy = sfy;
						}
						break;
				}
			}

			// The fill mode is applied last, after all figures have been added.
			if (_mode == FillMode.Alternate)
				path.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
			else
				path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;

			return path;
		}

		#endregion // Methods
	}
}
