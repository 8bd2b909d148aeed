using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.Projection.Tree
{
	/// <summary>
	/// Composition of a node.
	/// </summary>
	internal class NodeComposition : Composition
	{
		private Infragistics.Documents.Reports.Report.Tree.Node _node;

		public NodeComposition(Infragistics.Documents.Reports.Report.Tree.Node node)
		{
			_node = node;
			_pointA = new Point();
			_pointB = new Point();
			_drawLineA = true;
			_drawLineB = true;
			_drawLineC = true;
		}

		private Infragistics.Documents.Reports.Graphics.Point _pointA;

		/// <summary>
		/// Point A in client coordinates.
		/// </summary>
		public Infragistics.Documents.Reports.Graphics.Point PointA
		{
			get { return _pointA; }
			set { _pointA = value; }
		}

		private Infragistics.Documents.Reports.Graphics.Point _pointB;

		/// <summary>
		/// Point B in client coordinates.
		/// </summary>
		public Infragistics.Documents.Reports.Graphics.Point PointB
		{
			get { return _pointB; }
			set { _pointB = value; }
		}

		private bool _drawLineA;

		/// <summary>
		/// Indicates whether line a should be drawn.
		/// </summary>
		public bool DrawLineA
		{
			get { return _drawLineA; }
			set { _drawLineA = value; }
		}

		private bool _drawLineB;

		/// <summary>
		/// Indicates whether line b should be drawn.
		/// </summary>
		public bool DrawLineB
		{
			get { return _drawLineB; }
			set { _drawLineB = value; }
		}

		private bool _drawLineC;

		/// <summary>
		/// Indicates whether line c should be drawn.
		/// </summary>
		public bool DrawLineC
		{
			get { return _drawLineC; }
			set { _drawLineC = value; }
		}

		public override void Draw(Infragistics.Documents.Reports.Graphics.IGraphics graphics)
		{
			if (_width <= 0 || _height <= 0)
				return;

			// calculates absolute point
			Point point = ClientToView(0, 0);
			float x = point.X;
			float y = point.Y;

			float ax = x + PointA.X;
			float ay = y + PointA.Y;

			float lx = ax;
			float ly = ay;
			float ya = ay;
			foreach (Area composer in _content)
			{
				// delegate drawing to children
				composer.Draw(graphics);

				// drawing line B
				if (composer is NodeComposition)
				{
					NodeComposition nodeComposer = (NodeComposition)composer;
					lx = x + nodeComposer.Left + nodeComposer.PointB.X;
					ly = y + nodeComposer.Top + nodeComposer.PointB.Y;
					if (nodeComposer.DrawLineB)
					{
						if (null != _node.Lines.Pen)
						{
							graphics.Pen = _node.Lines.Pen;
							// Each child's horizontal line starts half a pen width left of line A
							// so the joint forms a clean corner.
							graphics.DrawLine(ax - _node.Lines.Pen.Width / 2, ly, lx, ly);
						}
						// Line A ends at the last child that draws line B, unless line C extends
						// it.
						ya = ly;
					}
				}
			}

			// drawing line C
			if (_drawLineC)
			{
				// With line C set, line A goes down to the bottom of the node, less its bottom
				// padding.
				ya = y + _height;
				if (null != _paddings)
					ya -= _paddings.Bottom;
			}

			// drawing line A
			if (_drawLineA)
			{
				if (null != _node.Lines.Pen)
				{
					graphics.Pen = _node.Lines.Pen;
					graphics.DrawLine(ax, ay, ax, ya);
				}
			}
		}
	}
}
