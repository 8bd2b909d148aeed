/*
 * Arranges the nodes of a navigation graph as trees. Each root's subtree goes to the right of the
 * previous one, children sit one row below their parent side by side, and a parent is centred over
 * its children. Layout(IGraph) picks roots in order via GetNextTarget and places each subtree
 * through the recursive node Layout. The shared seen set means any node is positioned only once,
 * at its first visit. Connector endpoints are then computed by LayoutConnectors and the static
 * edge Layout, which uses Segment to find where a line between centres crosses a node's border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    public class NavigationFlowCenteredAlignedLayout : IGraphLayout
    {
        /// <summary>
        /// Gap between sibling subtrees and between successive root trees.
        /// </summary>
        public int StateHorizontalSpacing { get; set; }
        /// <summary>
        /// Gap between a parent's bottom edge and the row of its children.
        /// </summary>
        public int StateVerticalSpacing { get; set; }

        /// <summary>
        /// Node coordinates are divided by scale so endpoints are computed in unscaled units;
        /// callers in this class pass 1. The ArrowSource checks run in sequence, so a Bottom edge
        /// that falls back to Center is handled by the next block in the same call.
        /// </summary>
        public static Rect Layout(IEdge edge, double scale = 1)
        {
            var sourceRect = new Rect(edge.Source.X/scale, edge.Source.Y/scale, edge.Source.Width/scale,
                                      edge.Source.Height/scale);
            var targetRect = new Rect(edge.Target.X/scale, edge.Target.Y/scale, edge.Target.Width/scale,
                                      edge.Target.Height/scale);
            if(edge.ArrowSource == ArrowSource.Bottom)
            {
                // Source and target on the same row: start from the source's right side, offset
                // down by half of (height minus 30).
                if(Math.Abs(sourceRect.Y - targetRect.Y) < 0.05)
                {
                    edge.X = (int) sourceRect.Right;
                    edge.Y = (int) (sourceRect.Y + (sourceRect.Height - 30) / 2);
                }
                else
                {
                    edge.X = (int) (sourceRect.Left + sourceRect.Width/2);
                    edge.Y = (int)sourceRect.Bottom;
                }
                edge.EndX = (int) (targetRect.X + targetRect.Width/2);
                edge.EndY = (int)targetRect.Y;
                // Example: source at y 0 with height 50 and target also at y 0 give a start Y of
                // 10 and an end Y of 0. Going up or sideways cannot use the bottom-to-top route,
                // so the edge switches to the centre-line mode.
                if(edge.EndY <= edge.Y)
                {
                    edge.ArrowSource = ArrowSource.Center;
                }
            }
            // Both ends sit where the line between the two rectangle centres leaves each
            // rectangle. Segment is a local struct, so the slope it caches on the first
            // IntersectRect call is reused by the second.
            if(edge.ArrowSource == ArrowSource.Center)
            {
                var sourceCenter = sourceRect.GetCenterPosition();
                var targetCenter = targetRect.GetCenterPosition();
                var segment = new Segment(sourceCenter.X, sourceCenter.Y, targetCenter.X, targetCenter.Y);
                double x, y;
                segment.IntersectRect(sourceRect, out x, out y, true);
                double endX, endY;
                segment.IntersectRect(targetRect, out endX, out endY, true);
                edge.X = (int) x;
                edge.Y = (int) y;
                edge.EndX = (int) endX;
                edge.EndY = (int) endY;
            }
            // Straight right-middle to left-middle connection, regardless of relative position.
            if(edge.ArrowSource == ArrowSource.Right)
            {
                edge.X = (int) sourceRect.Right;
                edge.Y = (int)(sourceRect.Y + sourceRect.Height/2);
                edge.EndX = (int)targetRect.Left;
                edge.EndY = (int)(targetRect.Y + targetRect.Height / 2);
            }
            // Built from the edge's own X, Y, Width and Height after the endpoints above were
            // written.
            return new Rect(edge.X, edge.Y, edge.Width, edge.Height);
        }

        /// <summary>
        /// Roots are processed one at a time. The first goes at x 0, and each later one at the
        /// right edge of everything placed so far plus StateHorizontalSpacing. Example: a first
        /// tree spanning 0 to 300 with spacing 40 places the next root at 340.
        /// </summary>
        public void Layout(IGraph graph)
        {
            var bounds = new Rect(0, 0, 0, 0);
            HashSet<INode> seen = new HashSet<INode>();
            HashSet<INode> connectorSeen = new HashSet<INode>();
            List<INode> targets = new List<INode>(graph.RootItems);
            // seen is still empty here, so this starts as an empty list.
            List<INode> parentVisited = new List<INode>(seen);
            List<INode> excludedVisited = new List<INode>();
            INode target = null;
            while (targets.Any())
            {
                target = GetNextTarget(targets, excludedVisited, target, parentVisited);
                // excludedVisited is passed by ref, so the helper may replace the list that later
                // GetNextTarget calls read.
                NavigationFlowHelper.GetSequence(target, ref excludedVisited, parentVisited);
                var targetBounds = Layout(target, (int) (bounds.Left + bounds.Width == 0 ? 0 : bounds.Left + bounds.Width + StateHorizontalSpacing), 0, seen);
                LayoutConnectors(target, connectorSeen);
                // Union with the initial zero rectangle keeps the origin inside the graph bounds.
                bounds.Union(targetBounds);
                targets.Remove(target);
            }
            graph.Bounds = bounds;
        }

        /// <summary>
        /// Depth-first walk over connectors that writes each connector's endpoints. Its own seen
        /// set stops at nodes already reached, so cycles end.
        /// </summary>
        private Rect LayoutConnectors(INode target, HashSet<INode> seen)
        {
            if(!seen.Add(target))
            {
                return Rect.Empty;
            }
            var bounds = Rect.Empty;
            foreach(var connector in target.Connectors)
            {
                // Scale 1 because node positions here are already the layout's unscaled values.
                bounds.Union(Layout(connector, 1));
                Rect targetBounds = LayoutConnectors(connector.Target, seen);
                bounds.Union(targetBounds);
            }
            return bounds;
        }

        /// <summary>
        /// Places target at (x, y), lays its children out left to right one row lower, then
        /// recentres target over them. A node already in seen returns Rect.Empty and keeps the
        /// position from its first visit.
        /// </summary>
        private Rect Layout(INode target, int x, int y, HashSet<INode> seen)
        {
            if(!seen.Add(target))
            {
                return Rect.Empty;
            }
            target.X = x;
            target.Y = y;
            var bounds = Rect.Empty;
            var targetConnectors = new List<INode>(target.Connectors.Select(c => c.Target));
            // Snapshot of the nodes placed so far, used to keep them out of the sequences
            // GetNextTarget compares.
            var parentVisited = new List<INode>(seen);
            var excludedVisited = new List<INode>();
            INode nextTarget = null;
            while(targetConnectors.Any())
            {
                nextTarget = GetNextTarget(targetConnectors, excludedVisited, nextTarget, parentVisited);
                NavigationFlowHelper.GetSequence(nextTarget, ref excludedVisited, parentVisited);
                if(!seen.Contains(nextTarget) && !seen.Contains(nextTarget))
                {
                    // Each child subtree starts where the previous one ended, so sibling subtrees
                    // never overlap horizontally.
                    var targetbounds = Layout(nextTarget, x, y + target.Height + StateVerticalSpacing, seen);
                    bounds.Union(targetbounds);
                    x = (int) targetbounds.Right;
                    x += StateHorizontalSpacing;
                }
                // Removed even when skipped as already placed, so the loop always shrinks and
                // ends.
                targetConnectors.Remove(nextTarget);
            }
            // Rect.Empty means no child was placed here, so a leaf keeps its given x.
            if(bounds != Rect.Empty)
            {
                // Example: children spanning 0 to 200 and a parent 100 wide give a parent X of 0 +
                // 100 - 50 = 50.
                target.X = (int)(bounds.Left + bounds.Width / 2.0 - target.Width / 2.0);
            }
            bounds.Union(new Rect(target.X, target.Y, target.Width, target.Height));
            return bounds;
        }

        /// <summary>
        /// Chooses which of targets to place next, in priority order. The first choice is
        /// previousSeen if it is still in the list. Next, walking sequence in order, comes a target
        /// with a direct connector to that node, then a target whose own sequence contains it. The
        /// last resort is the first remaining target, or null when targets is empty.
        /// </summary>
        private INode GetNextTarget(List<INode> targets, IEnumerable<INode> sequence, INode previousSeen, List<INode> notIncludeInSequence)
        {
            if(previousSeen != null)
            {
                var directTarget = targets.FirstOrDefault(t => t == previousSeen);
                if(directTarget != null)
                {
                    return directTarget;
                }
            }
            foreach(var node in sequence)
            {
                foreach(var target in targets.Where(target => target.Connectors.Any(connector => node == connector.Target)))
                {
                    return target;
                }
                foreach(var target in targets)
                {
                    // The sequence is rebuilt for each candidate and excludes the nodes in
                    // notIncludeInSequence.
                    var targetSequence = NavigationFlowHelper.GetSequence(target, notIncludeInSequence);
                    if(targetSequence.Contains(node))
                    {
                        return target;
                    }
                }
            }
            return targets.FirstOrDefault();
        }

        /// <summary>
        /// Shifts target and every node reached through non-secondary connectors down by y. seen
        /// ensures each node moves once even when several paths lead to it.
        /// </summary>
        private void Translate(INode target, int y, HashSet<INode> seen)
        {
            if (seen.Add(target))
            {
                target.Y += y;
                foreach(var connector in target.Connectors)
                {
                    if(!connector.IsSecondary)
                    {
                        Translate(connector.Target, y, seen);
                    }
                }
            }
        }

        /// <summary>
        /// Line segment between two points with its slope and intercept computed lazily. It is used
        /// to find where a line leaves a rectangle.
        /// </summary>
        public struct Segment
        {
            readonly double _x1;
            readonly double _y1;
            readonly double _x2;
            readonly double _y2;

            /// <summary>
            /// NaN marks the slope and intercept as not yet computed.
            /// </summary>
            private double _m;
            private double _b;

            public Segment(double x1, double y1, double x2, double y2)
            {
                _x1 = x1;
                _x2 = x2;
                _y1 = y1;
                _y2 = y2;

                _m = Double.NaN;
                _b = Double.NaN;
            }

            /// <summary>
            /// Sides are tried in order top, bottom, left, right, and the first hit wins. Example:
            /// centres (50,25) and (250,25) against the rectangle 0..100 by 0..50 miss top, bottom
            /// and left, and hit the right side at (100,25). With connectToCenter false, the hit is
            /// moved to the middle of that side.
            /// </summary>
            public void IntersectRect(Rect rect, out double x, out double y, bool connectToCenter)
            {
                InitializeTerms();
                if (IntersectY(rect.Top, rect.Left, rect.Right, out x))
                {
                    y = rect.Top;
                    if (!connectToCenter)
                    {
                        x = rect.Left + rect.Width/2;
                    }
                }
                else if (IntersectY(rect.Bottom, rect.Left, rect.Right, out x))
                {
                    y = rect.Bottom;
                    if (!connectToCenter)
                    {
                        x = rect.Left + rect.Width / 2;
                    }
                }
                else if (IntersectX(rect.Left, rect.Top, rect.Bottom, out y))
                {
                    x = rect.Left;
                    if (!connectToCenter)
                    {
                        y = rect.Top + rect.Height / 2;
                    }
                }
                else if (IntersectX(rect.Right, rect.Top, rect.Bottom, out y))
                {
                    x = rect.Right;
                    if (!connectToCenter)
                    {
                        y = rect.Top + rect.Height / 2;
                    }
                }
                else
                {
                    // No side was crossed, which includes coincident centres whose slope is 0/0 =
                    // NaN.
                    x = Double.NaN;
                    y = Double.NaN;
                }
            }

            private void InitializeTerms()
            {
                if (Double.IsNaN(_m))
                {
                    // A vertical segment gives an infinite slope, which IntersectX rejects and
                    // IntersectY handles by returning _x1.
                    _m = (_y2 - _y1)/(_x2 - _x1);
                    _b = _y1 - _m*_x1;
                }
            }

            /// <summary>
            /// Reports the y where the line meets the vertical line at x. It succeeds only if x
            /// lies within the segment's own x span and y lies between y1 and y2.
            /// </summary>
            private bool IntersectX(double x, double y1, double y2, out double y)
            {
                double min;
                double max;
                if (_x1 < _x2)
                {
                    min = _x1;
                    max = _x2;
                }
                else
                {
                    min = _x2;
                    max = _x1;
                }
                if (x > max | x < min)
                {
                    y = Double.NaN;
                    return false;
                }
                // A vertical line never crosses another vertical line at a single point.
                if (Double.IsInfinity(_m))
                {
                    y = Double.NaN;
                    return false;
                }
                y = x* _m + _b;
                return (y >= y1 && y <= y2);
            }

            /// <summary>
            /// Reports the x where the line meets the horizontal line at y. It succeeds only if y
            /// lies within the segment's own y span and x lies between x1 and x2.
            /// </summary>
            private bool IntersectY(double y, double x1, double x2, out double x)
            {
                double min;
                double max;
                if (_y1 < _y2)
                {
                    min = _y1;
                    max = _y2;
                }
                else
                {
                    min = _y2;
                    max = _y1;
                }
                if (y > max | y < min)
                {
                    x = Double.NaN;
                    return false;
                }
                if (double.IsInfinity(_m))
                {
                    x = _x1;
                }
                else if (Math.Abs(_m - 0) < 0.0001)
                {
                    x = y - _b;
                }
                else
                {
                    x = (y - _b) / _m;
                }
                return (x >= x1 && x <= x2);
            }
        }
    }
}
