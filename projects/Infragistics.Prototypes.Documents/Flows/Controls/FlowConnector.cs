/*
 * Draws a connector between two boxes or two loose points on the "Canvas" template part. It is a
 * straight Line when MiddleX and MiddleY are both zero and a quadratic Bezier Path otherwise, with
 * an arrowhead of two short lines at the end, a second one at the start when Bidirectional, and
 * text labels. Property callbacks route into UpdateConnectorShape (swaps line and path),
 * UpdateConnector (recomputes geometry and raises the update events) or UpdateText (labels only).
 * Every visible stroke has a transparent twin 18 pixels wide with the same geometry, so the stroke
 * is easier to hit with the pointer. Until OnApplyTemplate sets the canvas, updates return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Flows.Utils;
using System.Windows.Shapes;
using Infragistics.Models.Presentation;
using ModelRect = System.Windows.Rect;
using ModelPoint = System.Windows.Point;

namespace Infragistics.Prototypes.Documents.Flows.Controls
{
	public class FlowConnector : Control, IExplicitUpdateNotifier
	{
		#region Members
		/// <summary>
		/// Arrowhead wings at the end of the connector; they are created in OnApplyTemplate and
		/// exist for the control's whole life after that.
		/// </summary>
		private Line _arrowLine1;
		private Line _arrowLine2;
		/// <summary>
		/// Wings for the start arrowhead; UpdateBidirectional creates and removes them, so they are
		/// null whenever Bidirectional is false.
		/// </summary>
		private Line _arrowLine3;
		private Line _arrowLine4;
		private Line _line;
		/// <summary>
		/// Transparent wide twin of _line that only widens the hit area; it is added to and removed
		/// from the canvas together with _line.
		/// </summary>
		private Line _lineTolerance;
		private Path _arrowPath;
		private Path _arrowPathTolerance;
		private PathFigure _arrowFigure;
		private PathFigure _arrowFigureTolerance;
		/// <summary>
		/// Curve segment whose Point1 is the control point and Point2 the end; _arcTolerance
		/// mirrors it for the hit path.
		/// </summary>
		private QuadraticBezierSegment _arc;
		private QuadraticBezierSegment _arcTolerance;
		/// <summary>
		/// Even-odd group of three rectangles: the connector's bounds, the source box and the
		/// target box. Areas covered twice drop out, so the part of the curve inside either box is
		/// hidden.
		/// </summary>
		private GeometryGroup _arrowClip;
		private GeometryGroup _arrowClipTolerance;
		/// <summary>
		/// Reused buffer of 16 segments that approximates the curve with straight pieces, used to
		/// find where the curve crosses a box border.
		/// </summary>
		private Segment[] _flatten;

		private Canvas _canvas;
		/// <summary>
		/// One brush shared by every connector instance for all visible strokes.
		/// </summary>
		private static Brush _Fill = new SolidColorBrush(Color.FromArgb(255, 213, 213, 213));

		/// <summary>
		/// Re-entrancy guard: UpdateConnector writes Start and End, whose change callbacks call
		/// UpdateConnector again.
		/// </summary>
		private bool _updating;

		private TextBlock _textBlock;
		private Border _textContainer;

		/// <summary>
		/// Label for RevertTransitionText, shown near the start arrowhead only in bidirectional
		/// mode.
		/// </summary>
		private TextBlock _revertActionTextBlock;
		private Border _revertActionTextContainer;
		#endregion //Members

		#region Constructor and Template

		public FlowConnector()
		{
			DefaultStyleKey = typeof(FlowConnector);
		}

		/// <summary>
		/// The first two wings are created before UpdateConnectorShape because its call to
		/// UpdateConnector writes their coordinates. They are added to the canvas after the line or
		/// path, so they are drawn on top of it.
		/// </summary>
		public override void OnApplyTemplate()
		{
			_canvas = (Canvas)this.GetTemplateChild("Canvas");
			this._arrowLine1 = new Line() { Stroke = _Fill, StrokeThickness = 2 };
			this._arrowLine2 = new Line() { Stroke = _Fill, StrokeThickness = 2 };

			this.UpdateConnectorShape();

			_canvas.Children.Add(this._arrowLine1);
			_canvas.Children.Add(this._arrowLine2);

		}
		#endregion

		#region Properties

		#region Source

		/// <summary>
		/// When not Rect.Empty, the center of this rect is the connector's start point; a
		/// zero-sized rect still counts and supplies its center.
		/// </summary>
		public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(Rect), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnDependencyChanged)));
		public Rect Source
		{
			get { return (Rect)this.GetValue(SourceProperty); }
			set { this.SetValue(SourceProperty, value); }
		}

		#endregion

		#region SourceTotalSize

		/// <summary>
		/// Box the start is cut against. Its overlap with TargetTotalSize hides the whole
		/// connector.
		/// </summary>
		public static readonly DependencyProperty SourceTotalSizeProperty = DependencyProperty.Register("SourceTotalSize", typeof(Rect), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnDependencyChanged)));
		public Rect SourceTotalSize
		{
			get { return (Rect)this.GetValue(SourceTotalSizeProperty); }
			set { this.SetValue(SourceTotalSizeProperty, value); }
		}

		#endregion

		#region Target

		public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(Rect), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnDependencyChanged)));
		public Rect Target
		{
			get { return (Rect)this.GetValue(TargetProperty); }
			set { this.SetValue(TargetProperty, value); }
		}

		#endregion

		#region TargetTotalSize

		/// <summary>
		/// Box the end is cut against and that the end arrowhead points into.
		/// </summary>
		public static readonly DependencyProperty TargetTotalSizeProperty = DependencyProperty.Register("TargetTotalSize", typeof(Rect), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnDependencyChanged)));
		public Rect TargetTotalSize 
		{
			get { return (Rect)this.GetValue(TargetTotalSizeProperty); }
			set { this.SetValue(TargetTotalSizeProperty, value); }
		}		

		#endregion

		#region Start

		/// <summary>
		/// Fallback start point when Source is empty; the update methods also write the computed
		/// border point back here.
		/// </summary>
		public static readonly DependencyProperty StartProperty = DependencyProperty.Register("Start", typeof(Point), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnDependencyChanged)));
		public Point Start
		{
			get { return (Point)this.GetValue(StartProperty); }
			set { this.SetValue(StartProperty, value); }
		}

		#endregion

		#region End
		/// <summary>
		/// Fallback end point when Target is empty; it is overwritten with the computed border
		/// point in the same way as Start.
		/// </summary>
		public static readonly DependencyProperty EndProperty = DependencyProperty.Register("End", typeof(Point), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnDependencyChanged)));
		public Point End
		{
			get { return (Point)this.GetValue(EndProperty); }
			set { this.SetValue(EndProperty, value); }
		}
		#endregion

		#region Bidirectional
		/// <summary>
		/// When true, a second arrowhead is drawn at the start, and the two texts are placed beside
		/// the arrowheads instead of above the middle.
		/// </summary>
		public static readonly DependencyProperty BidirectionalProperty = DependencyProperty.Register("Bidirectional", typeof(bool), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnDependencyChanged)));
		public bool Bidirectional
		{
			get { return (bool)this.GetValue(BidirectionalProperty); }
			set { this.SetValue(BidirectionalProperty, value); }
		}	

		#endregion

		#region ConnectToCenter

		/// <summary>
		/// Defaults to true and is passed to Segment.IntersectRect in straight mode only.
		/// </summary>
		public static readonly DependencyProperty ConnectToCenterProperty = DependencyProperty.Register("ConnectToCenter", typeof(bool), typeof(FlowConnector), new PropertyMetadata(true, new PropertyChangedCallback(OnDependencyChanged)));
		public bool ConnectToCenter
		{
			get { return (bool)this.GetValue(ConnectToCenterProperty); }
			set { this.SetValue(ConnectToCenterProperty, value); }
		}


		#endregion

		#region MiddleX

		/// <summary>
		/// Offset in pixels added to the midpoint of start and end to get the curve's middle point;
		/// a nonzero MiddleX or MiddleY selects the curved shape.
		/// </summary>
		public static readonly DependencyProperty MiddleXProperty = DependencyProperty.Register("MiddleX", typeof(int), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnMiddleChanged)));
		public int MiddleX
		{
			get { return (int)this.GetValue(MiddleXProperty); }
			set { this.SetValue(MiddleXProperty, value); }
		}

		/// <summary>
		/// Calls UpdateConnectorShape rather than UpdateConnector, because a change can switch
		/// between the line and the path.
		/// </summary>
		private static void OnMiddleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FlowConnector owner = (FlowConnector)d;
			owner.UpdateConnectorShape();
		}

		#endregion

		#region MiddleY

		public static readonly DependencyProperty MiddleYProperty = DependencyProperty.Register("MiddleY", typeof(int), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnMiddleChanged)));
		public int MiddleY
		{
			get { return (int)this.GetValue(MiddleYProperty); }
			set { this.SetValue(MiddleYProperty, value); }
		}

		#endregion

		#region Text

		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnTextChanged)));
		public string Text
		{
			get { return (string)this.GetValue(TextProperty); }
			set { this.SetValue(TextProperty, value); }
		}

		#endregion

		#region RevertTransitionText

		public static readonly DependencyProperty RevertTransitionTextProperty = DependencyProperty.Register("RevertTransitionText", typeof(string), typeof(FlowConnector), new PropertyMetadata(new PropertyChangedCallback(OnRevertTransitionTextChanged)));
		public string RevertTransitionText
		{
			get { return (string)this.GetValue(RevertTransitionTextProperty); }
			set { this.SetValue(RevertTransitionTextProperty, value); }
		}

		#endregion

		#region LineControl

        /// <summary>
        /// Null until the straight shape is first built.
        /// </summary>
        public Line LineControl
		{
			get { return _line; }
		}
        #endregion

		#region PathControl

        /// <summary>
        /// Null until the curved shape is first built.
        /// </summary>
        public Path PathControl
		{
			get { return _arrowPath; }
		}
		#endregion

		#endregion

		#region Methods

		#region Private Properties Changed
		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FlowConnector owner = (FlowConnector)d;
			owner.UpdateText();
		}
		private static void OnRevertTransitionTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FlowConnector owner = (FlowConnector)d;
			owner.UpdateText();
		}
		/// <summary>
		/// Shared callback for every geometry property, including Start and End written during an
		/// update; those writes are ignored by the _updating guard.
		/// </summary>
		private static void OnDependencyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FlowConnector owner = (FlowConnector)d;
			owner.UpdateConnector();
		}
		#endregion

		/// <summary>
		/// Computes raw points from box centers or the Start and End properties. Example: Source
		/// (10,20,100,40) gives start (60,40); with end (200,40) the midpoint is (130,40), and
		/// MiddleY -30 moves middle to (130,10).
		/// </summary>
		private void LoadPoints(out Point start, out Point middle, out Point end)
		{
			Rect source = this.Source;
			if (!source.IsEmpty)
			{
				start = new Point(source.X + source.Width / 2, source.Y + source.Height / 2);
			}
			else
			{
				start = this.Start;
			}
			Rect target = this.Target;
			if (!target.IsEmpty)
			{
				end = new Point(target.X + target.Width / 2, target.Y + target.Height / 2);
			}
			else
			{
				end = this.End;
			}
			Point middlePoint = new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);
			middle = new Point(middlePoint.X + this.MiddleX, middlePoint.Y + this.MiddleY);
		}

		/// <summary>
		/// Lazily builds the visuals for the chosen shape and puts exactly one pair, line or path,
		/// on the canvas. Each pair is always added and removed together, so checking one member
		/// stands for both.
		/// </summary>
		private void UpdateConnectorShape()
		{
			if (this._canvas == null)
				return;

			if (this.MiddleX != 0 || this.MiddleY != 0)
			{
				if (this._arc == null)
				{
					this._arc = new QuadraticBezierSegment();
					this._arcTolerance = new QuadraticBezierSegment();
					this._arrowFigure = new PathFigure()
					{
						Segments = new PathSegmentCollection() { _arc }
					};
					this._arrowPath = new Path()
					{
						Stroke = _Fill,
						StrokeThickness = 2,
						Data = new PathGeometry()
						{
							Figures = new PathFigureCollection() { (_arrowFigure) }
						}
					};
					this._arrowFigureTolerance = new PathFigure()
					{
						Segments = new PathSegmentCollection() { _arcTolerance }
					};
					this._arrowPathTolerance = new Path()
					{
						Stroke = new SolidColorBrush(Colors.Transparent),
						StrokeThickness = 18,
						Data = new PathGeometry()
						{
							Figures = new PathFigureCollection() { _arrowFigureTolerance }
						}
					};
				}

				if (_canvas.Children.Contains(this._line))
				{
					_canvas.Children.Remove(this._line);
					_canvas.Children.Remove(this._lineTolerance);
				}

				if (!this._canvas.Children.Contains(this._arrowPath))
				{
					this._canvas.Children.Add(this._arrowPath);
					this._canvas.Children.Add(this._arrowPathTolerance);
				}
			}
			else
			{
				if (this._line == null)
				{
					this._line = new Line() { Stroke = _Fill, StrokeThickness = 2 };
					this._lineTolerance = new Line() { Stroke = new SolidColorBrush(Colors.Transparent), StrokeThickness = 18 };
				}

				if (!this._canvas.Children.Contains(this._line))
				{
					this._canvas.Children.Add(this._line);
					this._canvas.Children.Add(this._lineTolerance);
				}

				if (this._canvas.Children.Contains(this._arrowPath))
				{
					this._canvas.Children.Remove(this._arrowPath);
					this._canvas.Children.Remove(this._arrowPathTolerance);
				}
			}

			this.UpdateConnector();
		}

		/// <summary>
		/// The canvas is collapsed when SourceTotalSize and TargetTotalSize overlap. Rect.Intersect
		/// leaves Rect.Empty only when the rects do not touch, so boxes sharing an edge also hide
		/// the connector. Both events fire even when the canvas is null or hidden.
		/// </summary>
		private void UpdateConnector()
		{
			if (this._updating)
				return;

			this._updating = true;

			try
			{
				if (_canvas != null)
				{
					Rect intersectionSize = this.SourceTotalSize;
					Rect intersectionTarget = this.TargetTotalSize;
					intersectionSize.Intersect(intersectionTarget);
					if (!intersectionSize.IsEmpty)
					{
						this._canvas.Visibility = Visibility.Collapsed;
					}
					else
					{
						this._canvas.Visibility = Visibility.Visible;
						if (this.MiddleX != 0 || this.MiddleY != 0)
						{
							this.UpdateCurvedConnector();
						}
						else
						{
							this.UpdateStraightConnector();
						}
					}
				}
				if (this.ConnectorUpdated != null)
				{
					ConnectorUpdated(this, EventArgs.Empty);
				}
				if (this.VisualUpdated != null)
				{
					VisualUpdated(this, EventArgs.Empty);
				}
			}
			finally
			{
				this._updating = false;
			}
		}

		/// <summary>
		/// Builds the Bezier through start, middle and end, then finds where its 16-piece
		/// approximation crosses each box. The drawn curve still runs from center to center; the
		/// clip hides the parts inside the boxes, and only the Start and End properties receive the
		/// border points.
		/// </summary>
		private void UpdateCurvedConnector()
		{
			Point start, middle, end;
			LoadPoints(out start, out middle, out end);
			if (_flatten == null)
			{
				_flatten = new Segment[16];
			}
			QuadraticBezier bezier = QuadraticBezier.InterpolateBezier(start.ToPrimitive(), middle.ToPrimitive(), end.ToPrimitive());

			this._arrowFigure.StartPoint = bezier.Start.ToNative();
			this._arrowFigureTolerance.StartPoint = bezier.Start.ToNative();

			this._arc.Point1 = bezier.Control.ToNative();
			this._arc.Point2 = bezier.End.ToNative();
			this._arcTolerance.Point1 = bezier.Control.ToNative();
			this._arcTolerance.Point2 = bezier.End.ToNative();

			// A quadratic Bezier lies inside the triangle of its start, control and end points, so
			// this rect covers the whole curve before the boxes are added.
			Rect connectorUnion = new Rect(start, end);
			connectorUnion.Union(this._arc.Point1);

			bezier.Flatten(this._flatten);
			var source = this.SourceTotalSize.ToModel();
			Segment startSegment = default(Segment);
			ModelPoint startPoint = default(ModelPoint);
			if (!source.IsEmpty)
			{
				bezier.Intersect(source, out startPoint, out startSegment, this._flatten, false);
				// The crossing piece is turned so that it runs from its vertex outside the box to
				// the border point, which gives the start arrowhead its direction and tip.
				if (source.ToNative().Contains(new System.Windows.Point(startSegment.X1, startSegment.Y1)))
				{
					startSegment = new Segment(startSegment.X2, startSegment.Y2, startPoint.X, startPoint.Y);
				}
				else
				{
					startSegment = new Segment(startSegment.X1, startSegment.Y1, startPoint.X, startPoint.Y);
				}

				start = startPoint.ToNative();
				connectorUnion.Union(source.ToNative());
			}
			else
			{
				// Without a box, the first flattened piece supplies the direction at the start.
				startSegment = this._flatten[0];
			}
			this.Start = start;

			Segment endSegment = default(Segment);
			var target = this.TargetTotalSize.ToModel();
			ModelPoint endPoint = default(ModelPoint);
			if (!target.IsEmpty)
			{
				bezier.Intersect(target, out endPoint, out endSegment, this._flatten, true);
				// Same reorientation as at the start, so the end arrowhead's tip lands on the
				// target border.
				if (target.ToNative().Contains(new System.Windows.Point(endSegment.X1, endSegment.Y1)))
				{
					endSegment = new Segment(endSegment.X2, endSegment.Y2, endPoint.X, endPoint.Y);
				}
				else
				{
					endSegment = new Segment(endSegment.X1, endSegment.Y1, endPoint.X, endPoint.Y);
				}

				end = endPoint.ToNative();
				connectorUnion.Union(target.ToNative());
			}
			else
			{
				// Without a box, the last flattened piece supplies the direction at the end.
				endSegment = this._flatten[this._flatten.Length - 1];
			}
			this.End = end;

			this._arrowPath.Clip = null;
			this._arrowPathTolerance.Clip = null;

			// Initialize clip
			if (this._arrowClip == null)
			{
				this._arrowClip = new GeometryGroup() { FillRule = FillRule.EvenOdd };
				this._arrowClip.Children.Add(new RectangleGeometry());
				this._arrowClip.Children.Add(new RectangleGeometry());
				this._arrowClip.Children.Add(new RectangleGeometry());

				this._arrowClipTolerance = new GeometryGroup() { FillRule = FillRule.EvenOdd };
				this._arrowClipTolerance.Children.Add(new RectangleGeometry());
				this._arrowClipTolerance.Children.Add(new RectangleGeometry());
				this._arrowClipTolerance.Children.Add(new RectangleGeometry());
			}

			((RectangleGeometry)this._arrowClip.Children[0]).Rect = connectorUnion;
			((RectangleGeometry)this._arrowClip.Children[1]).Rect = source.ToNative();
			((RectangleGeometry)this._arrowClip.Children[2]).Rect = target.ToNative();

			((RectangleGeometry)this._arrowClipTolerance.Children[0]).Rect = connectorUnion;
			((RectangleGeometry)this._arrowClipTolerance.Children[1]).Rect = source.ToNative();
			((RectangleGeometry)this._arrowClipTolerance.Children[2]).Rect = target.ToNative();

			// Even-odd fill makes the clip the connector bounds minus the source and target
			// rectangles.
			this._arrowPath.Clip = this._arrowClip;
			this._arrowPathTolerance.Clip = this._arrowClipTolerance;

			UpdateArrowPoint(startSegment, endSegment, middle);
		}

		/// <summary>
		/// Cuts the center-to-center segment against each box. Start and End are written only when
		/// a crossing is found; otherwise the line ends at the raw points from LoadPoints.
		/// </summary>
		private void UpdateStraightConnector()
		{
			Point start, middle, end;
			LoadPoints(out start, out middle, out end);

			//Start
			double x, y;
			bool connectToCenter = this.ConnectToCenter;
			// Built once from the raw points, so both border crossings are computed on the same
			// full segment.
			Segment connectorSegment = new Segment(start.X, start.Y, end.X, end.Y);
			ModelRect source = this.SourceTotalSize.ToModel();
			if (!source.IsEmpty && connectorSegment.IntersectRect(source, out x, out y, connectToCenter))
			{
				this.Start = new System.Windows.Point(x, y);

				this._line.X1 = x;
				this._line.Y1 = y;
			}
			else
			{
				this._line.X1 = start.X;
				this._line.Y1 = start.Y;
			}

			this._lineTolerance.X1 = _line.X1;
			this._lineTolerance.Y1 = _line.Y1;

			//End
			ModelRect target = this.TargetTotalSize.ToModel();
			if (!target.IsEmpty && connectorSegment.IntersectRect(target, out x, out y, connectToCenter))
			{
				this.End = new System.Windows.Point(x, y);

				this._line.X2 = x;
				this._line.Y2 = y;
			}
			else
			{
				this._line.X2 = end.X;
				this._line.Y2 = end.Y;
			}

			this._lineTolerance.X2 = _line.X2;
			this._lineTolerance.Y2 = _line.Y2;

			// The arrowheads are placed from the Start and End properties, which were updated
			// above when a crossing was found.
			UpdateArrowPoint(this.Start, this.End, middle);
		}

		/// <summary>
		/// Each segment runs toward its border point (X2,Y2), so both arrowhead tips sit on the box
		/// borders.
		/// </summary>
		private void UpdateArrowPoint(Segment start, Segment end, Point middle)
		{
			BuildArrowPoint(this._arrowLine1, this._arrowLine2, end.X1, end.Y1, end.X2, end.Y2);
			if (UpdateBidirectional())
				BuildArrowPoint(this._arrowLine3, this._arrowLine4, start.X1, start.Y1, start.X2, start.Y2);

			BuildTextBlock(middle);
		}

		/// <summary>
		/// The end arrow points from start to end and the start arrow points the opposite way.
		/// UpdateBidirectional must run first because it creates _arrowLine3 and _arrowLine4.
		/// </summary>
		private void UpdateArrowPoint(Point start, Point end, Point middle)
		{
			BuildArrowPoint(this._arrowLine1, this._arrowLine2, start.X, start.Y, end.X, end.Y);
			if (UpdateBidirectional())
				BuildArrowPoint(this._arrowLine3, this._arrowLine4, end.X, end.Y, start.X, start.Y);

			BuildTextBlock(middle);
		}

		/// <summary>
		/// Creates the main label on first use, with ZIndex 200 so it stays above the strokes. In
		/// straight placement the label is centered over middle with a 5 pixel gap; for example,
		/// middle (130,10) and text 40×16 give left 110 and top -11.
		/// </summary>
		private void BuildTextBlock(Point middle)
		{
			if (this._textBlock == null)
			{
				this._textContainer = new Border() { Background = new SolidColorBrush(Colors.LightGray) };
				this._textBlock = new TextBlock();
				this._textContainer.Child = this._textBlock;
				this._canvas.Children.Add(this._textContainer);
				Canvas.SetZIndex(this._textContainer, 200);
			}
			if (this.Bidirectional)
			{
				if (this._revertActionTextBlock == null)
				{
					this._revertActionTextContainer = new Border() { Background = new SolidColorBrush(Colors.LightGray) };
					this._revertActionTextBlock = new TextBlock();
					this._revertActionTextContainer.Child = this._revertActionTextBlock;
					this._canvas.Children.Add(this._revertActionTextContainer);
					Canvas.SetZIndex(this._revertActionTextContainer, 200);
				}

				this._textBlock.Text = this.Text;
				this._textBlock.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
				PlaceText(this.End, this._arrowLine1, this._textContainer, this._textBlock);

				this._revertActionTextBlock.Text = this.RevertTransitionText;
				this._revertActionTextBlock.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
				// UpdateText can reach this point without UpdateArrowPoint, so this call ensures
				// _arrowLine3 exists before PlaceText reads it.
				this.UpdateBidirectional();
				PlaceText(this.Start, this._arrowLine3, this._revertActionTextContainer, this._revertActionTextBlock);
			}
			else
			{
				this._textBlock.Text = this.Text;
				this._textBlock.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
				Canvas.SetLeft(this._textContainer, middle.X - this._textBlock.ActualWidth / 2);
				Canvas.SetTop(this._textContainer, middle.Y - 5 - this._textBlock.ActualHeight);
			}
		}

		/// <summary>
		/// Positions a label next to the outer end of one arrowhead wing, on the side away from the
		/// reference tip. Example: End (200,40) with wing end (186,48) gives 200 &gt; 186, so left
		/// is 176 minus the width, and 40 ≤ 48, so top is 58.
		/// </summary>
		private void PlaceText(Point reference, Line lineReference, Border container, TextBlock textblock)
		{
			if (reference.X <= lineReference.X2)
			{
				Canvas.SetLeft(container, lineReference.X2 + 10);
			}
			else
			{
				Canvas.SetLeft(container, lineReference.X2 - 10 - textblock.ActualWidth);
			}

			if (reference.Y <= lineReference.Y2)
			{
				Canvas.SetTop(container, lineReference.Y2 + 10);
			}
			else
			{
				Canvas.SetTop(container, lineReference.Y2 - 5 - textblock.ActualHeight);
			}
		}

		/// <summary>
		/// Relabels only. Geometry is not recomputed, so bidirectional labels use the current
		/// Start, End and wing positions.
		/// </summary>
		private void UpdateText()
		{
			if (this._canvas == null)
				return;

			Point start, middle, end;
			this.LoadPoints(out start, out middle, out end);
			this.BuildTextBlock(middle);
		}

		/// <summary>
		/// Creates or removes the start arrowhead wings so that they exist exactly when
		/// Bidirectional is true, and returns that flag. Callers depend on this side effect.
		/// </summary>
		private bool UpdateBidirectional()
		{
			if (this.Bidirectional)
			{
				if (this._arrowLine3 == null)
				{
					this._arrowLine3 = new Line() { Stroke = _Fill, StrokeThickness = 2 };
					this._arrowLine4 = new Line() { Stroke = _Fill, StrokeThickness = 2 };
					this._canvas.Children.Add(this._arrowLine3);
					this._canvas.Children.Add(this._arrowLine4);
				}
				return true;
			}
			else if (this._arrowLine3 != null)
			{
				this._canvas.Children.Remove(this._arrowLine3);
				this._canvas.Children.Remove(this._arrowLine4);
				this._arrowLine3 = null;
				this._arrowLine4 = null;
			}
			return false;
		}

		/// <summary>
		/// The tip is at (x2,y2), and each wing reaches 14 pixels back along the direction and 8
		/// pixels to one side. For a rightward direction (angle 0) the wings end at (x2-14, y2+8)
		/// and (x2-14, y2-8). Identical points give Atan2(0,0) = 0, so the arrow points right.
		/// </summary>
		private void BuildArrowPoint(Line line1, Line line2, double x1, double y1, double x2, double y2)
		{
			double len = 8;
			double heigth = 14;
			double angle = Math.Atan2(y2 - y1, x2 - x1);
			line1.X1 = x2;
			line1.Y1 = y2;
			line1.X2 = x2 - heigth * Math.Cos(angle) - len * Math.Sin(angle);
			line1.Y2 = y2 - heigth * Math.Sin(angle) + len * Math.Cos(angle);

			line2.X1 = x2;
			line2.Y1 = y2;
			line2.X2 = x2 - heigth * Math.Cos(angle) + len * Math.Sin(angle);
			line2.Y2 = y2 - heigth * Math.Sin(angle) - len * Math.Cos(angle);
		}
		#endregion

		#region IExplicitUpdateNotifier

		/// <summary>
		/// Raised after every non-re-entrant UpdateConnector pass, before VisualUpdated.
		/// </summary>
		public event EventHandler<EventArgs> ConnectorUpdated;


		public event EventHandler VisualUpdated;

		#endregion
	}
}
