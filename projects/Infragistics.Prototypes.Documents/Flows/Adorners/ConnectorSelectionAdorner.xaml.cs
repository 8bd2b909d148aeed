/*
 * Draws a selection outline over a flow connector by copying the connector's line or curve into
 * the adorner's own shapes, with coordinates measured from the connector's start point. Configure
 * moves the ConnectorUpdated subscription from the previously adorned connector to the new one.
 * After that, each connector update reruns UpdateRelativeProperties, which places and sizes the
 * adorner in adorner-layer coordinates, decides its visibility and then calls LocateControlPoints
 * to rebuild the shapes. Both methods pick the curved path when MiddleX or MiddleY is nonzero and
 * the straight line otherwise, so the adorner's position and its shapes always come from the same
 * control. OnAdornerDisposed removes the subscription.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    public partial class ConnectorSelectionAdorner : MultiActionUserControlAdorner
    {
        public ConnectorSelectionAdorner(IReusableAdornerProvider provider)
            : base(provider, true)
        {
            this.InitializeComponent();
        }


        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            // The old connector is unsubscribed before base.Configure replaces AdornedVisual, so a
            // reused adorner stops reacting to a connector it no longer shows.
            if (this.AdornedVisual != null)
            {
                ((FlowConnector)this.AdornedVisual).ConnectorUpdated -= this.OnConnectorUpdated;
            }
            
            base.Configure(adornedModel, adornedVisual);
            
            ((FlowConnector)this.AdornedVisual).ConnectorUpdated += this.OnConnectorUpdated;
        }


        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Connector flowConnectionData = (Connector)model;
            FlowConnector flowConnectionControl = (FlowConnector)this.AdornedVisual;

            Rect flowConnectionControlRect;

            // A middle point of exactly (0,0) counts as absent, and the connector is treated as a
            // straight Line; any other value, for example MiddleX 0 and MiddleY 15, takes the
            // curved Path branch.
            if ((flowConnectionData.MiddleX != 0) || (flowConnectionData.MiddleY != 0))
            {
                Path path = flowConnectionControl.PathControl;
                // If the path control does not exist yet, the method returns early and leaves the
                // position, visibility and shapes as they were.
                if (path == null)
                    return;

                // The bounds use the first figure's start point as their origin and the path's
                // actual size, and are then mapped into adorner-layer coordinates.
                Point start = ((PathGeometry)path.Data).Figures[0].StartPoint;
                flowConnectionControlRect = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(start.X, start.Y, path.ActualWidth, path.ActualHeight));
            }
            else
            {
                Line line = flowConnectionControl.LineControl;
                if (line == null)
                    return;

                // For a straight connector, the origin is the line's first endpoint (X1, Y1),
                // which matches the origin LocateControlPoints uses.
                flowConnectionControlRect = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(line.X1, line.Y1, line.ActualWidth, line.ActualHeight));
            }

            Rect adornerRect = this.GetAdornerBounds();
            // The position and size are written, and NotifyBoundsChanged receives the old and new
            // bounds, only when the transformed bounds differ from the current adorner bounds.
            if (flowConnectionControlRect != adornerRect)
            {
                if ((flowConnectionControlRect.X != adornerRect.X) || (flowConnectionControlRect.Y != adornerRect.Y))
                {
                    Canvas.SetLeft(this, flowConnectionControlRect.X);
                    Canvas.SetTop(this, flowConnectionControlRect.Y);
                }

                if ((flowConnectionControlRect.Width != adornerRect.Width) || (flowConnectionControlRect.Height != adornerRect.Height))
                {
                    this.Width = flowConnectionControlRect.Width;
                    this.Height = flowConnectionControlRect.Height;
                }

                this.NotifyBoundsChanged(adornerRect, flowConnectionControlRect);
            }

            if (flowConnectionData.Source != null && flowConnectionData.Target != null)
            {
                var r = flowConnectionData.Source.GetBoundsRect();
                r.Intersect(flowConnectionData.Target.GetBoundsRect());
                // The intersection is empty only when the source and target bounds do not overlap,
                // so the outline is hidden while one step lies on top of the other. When either
                // end is missing, the outline is always shown.
                this.Visibility = r.IsEmpty ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                this.Visibility = Visibility.Visible;
            }

            // The shapes are rebuilt on every call, even when the bounds did not change.
            this.LocateControlPoints();
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            if (this.AdornedVisual != null)
            {
                ((FlowConnector)this.AdornedVisual).ConnectorUpdated -= this.OnConnectorUpdated;
            }
        }

        /// <summary>
        /// Any connector change reruns the full update with the current model and visual.
        /// </summary>
        private void OnConnectorUpdated(object sender, EventArgs args)
        {
            this.UpdateRelativeProperties(this.AdornedModel, this.AdornedVisual);
        }
        
        /// <summary>
        /// Every point is shifted by the connector's start so that the adorner's (0,0) is the
        /// connector's start, which matches the Canvas position set in UpdateRelativeProperties.
        /// For example, with start (100,50), a control point at (160,20) becomes (60,-30). The
        /// first segment of the first figure is read as a QuadraticBezierSegment.
        /// </summary>
        void LocateControlPoints()
        {
            Connector flowConnectionData = (Connector)this.AdornedModel;
            FlowConnector flowConnectionControl = (FlowConnector)this.AdornedVisual;
            
            if ((flowConnectionData.MiddleX != 0) || (flowConnectionData.MiddleY != 0))
            {
                Path path = flowConnectionControl.PathControl;
                var start = ((PathGeometry)path.Data).Figures[0].StartPoint;

                // Each visible shape and its tolerance copy receive identical geometry.
                this.PathFigure.StartPoint = new Point(0d, 0d);
                this.TolerancePathFigure.StartPoint = new Point(0d, 0d);
                Point p1 = ((QuadraticBezierSegment)((PathGeometry)path.Data).Figures[0].Segments[0]).Point1;
                Point newP1 = new Point((p1.X - start.X), (((QuadraticBezierSegment)((PathGeometry)path.Data).Figures[0].Segments[0]).Point1.Y - start.Y));
                Point p2 = ((QuadraticBezierSegment)((PathGeometry)path.Data).Figures[0].Segments[0]).Point2;
                Point newP2 = new Point((p2.X - start.X), (((QuadraticBezierSegment)((PathGeometry)path.Data).Figures[0].Segments[0]).Point2.Y - start.Y));
                this.ArcSegment.Point1 = newP1;
                this.ArcSegment.Point2 = newP2;

                this.ToleranceArcSegment.Point1 = newP1;
                this.ToleranceArcSegment.Point2 = newP2;

                if (path.Clip != null)
                {
                    // The clip is read as a GeometryGroup whose child 0 is the overall clip
                    // rectangle, child 1 the source rectangle and child 2 the target rectangle,
                    // each shifted by the start point. Children 1 and 2 are read only when the
                    // matching connector end exists.
                    var rect = ((RectangleGeometry)((GeometryGroup)path.Clip).Children[0]).Rect;
                    var newRect = new Rect((rect.X - start.X), (rect.Y - start.Y), rect.Width, rect.Height);
                    this.ClipBounds.Rect = newRect;
                    this.ToleranceClipBounds.Rect = newRect;

                    if (flowConnectionData.Source != null)
                    {
                        var r = ((RectangleGeometry)((GeometryGroup)path.Clip).Children[1]).Rect;
                        var newR = new Rect((r.X - start.X), (r.Y - start.Y), r.Width, r.Height);
                        this.ClipSource.Rect = newR;
                        this.ToleranceClipSource.Rect = newR;
                    }

                    if (flowConnectionData.Target != null)
                    {
                        var r = ((RectangleGeometry)((GeometryGroup)path.Clip).Children[2]).Rect;
                        var newR = new Rect((r.X - start.X), (r.Y - start.Y), r.Width, r.Height);
                        this.ClipTarget.Rect = newR;
                        this.ToleranceClipTarget.Rect = newR;
                    }
                }

                // The path shapes are shown and the line shapes hidden, and the return skips the
                // straight-line code below.
                this.Line.Visibility = Visibility.Collapsed;
                this.ToleranceLine.Visibility = Visibility.Collapsed;
                this.Path.Visibility = Visibility.Visible;
                this.TolerancePath.Visibility = Visibility.Visible;

                return;
            }

            Line line = flowConnectionControl.LineControl;
            this.Line.X1 = 0d;
            this.Line.Y1 = 0d;
            // The end point is stored relative to the start; for example, X1 10 and X2 90 give X2
            // 80.
            this.Line.X2 = line.X2 - line.X1;
            this.Line.Y2 = line.Y2 - line.Y1;

            this.ToleranceLine.X1 = 0d;
            this.ToleranceLine.Y1 = 0d;
            this.ToleranceLine.X2 = line.X2 - line.X1;
            this.ToleranceLine.Y2 = line.Y2 - line.Y1;

            this.Line.Visibility = Visibility.Visible;
            this.ToleranceLine.Visibility = Visibility.Visible;
            this.Path.Visibility = Visibility.Collapsed;
            this.TolerancePath.Visibility = Visibility.Collapsed;
        }
    }
}
