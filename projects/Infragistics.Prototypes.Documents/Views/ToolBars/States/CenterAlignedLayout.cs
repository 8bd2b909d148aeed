/*
 * Positions graph nodes as left-to-right trees: each node's primary children are stacked in a
 * column to its right, and the parent is centered vertically against them. Layout passes each root
 * to the recursive node placer with a fresh seen set, so within one root a node reached twice is
 * placed only once. A second walk then visits every connector, primary or secondary, and sets its
 * endpoints from the node positions, so it must run after the nodes are placed. The union of all
 * resulting rectangles becomes the graph bounds. A private Segment struct finds where the line
 * between two node centers crosses each node's border.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class CenterAlignedLayout : IGraphLayout
    {
        /// <summary>
        /// Gets or sets the state horizontal spacing.
        /// </summary>
        /// <value>
        /// The state horizontal spacing.
        /// </value>
        public int StateHorizontalSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the state vertical spacing.
        /// </summary>
        /// <value>
        /// The state vertical spacing.
        /// </value>
        public int StateVerticalSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// Lays out the specified graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public void Layout(IGraph graph)
        {
            // This starts as a zero-size rectangle at the origin rather than Rect.Empty, so the
            // graph bounds always include (0,0).
            Rect bounds = new Rect();
            int x = 0;
            int y = 0;
            foreach (var node in graph.RootItems)
            {
                // Each root starts at the bottom-right corner of everything placed so far, plus
                // the spacing accumulated over earlier roots, so the roots cascade diagonally.
                // Example: with 20/10 spacing and a first root covering (0,0)-(100,60), the second
                // root starts at (120,70).
                var nodeBounds = this.Layout(node, (int)(bounds.Left + bounds.Width + x), (int)(bounds.Top + bounds.Height + y), new HashSet<INode>());

                // Layout any connectors that need to be grouped with this node.
                nodeBounds.Union(LayoutConnectors(node, new HashSet<INode>()));

                bounds.Union(nodeBounds);
          
                // The offsets grow by one spacing step per root, so the gap between later roots
                // widens beyond the bounds alone.
                x += this.StateHorizontalSpacing;
                y += this.StateVerticalSpacing;
            }
            graph.Bounds = bounds;
        }

        /// <summary>
        /// Layouts the connectors.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="seen">The seen.</param>
        /// <returns></returns>
        private Rect LayoutConnectors(INode target, HashSet<INode> seen)
        {
            // The seen set stops cycles and stops edges being recomputed when several paths reach
            // the same node.
            if (!seen.Add(target))
            {
                return Rect.Empty;
            }

            Rect bounds = Rect.Empty;
            foreach (IEdge edge in target.Connectors)
            {
                // Endpoints are set here, before recursing into the target, and the returned
                // rectangle comes from the edge's own X, Y, Width and Height.
                bounds.Union(this.Layout(edge));
                Rect childBounds = LayoutConnectors(edge.Target, seen);
                bounds.Union(childBounds);
            }
            return bounds;
        }

        /// <summary>
        /// Lays out the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="seen">The seen.</param>
        /// <returns></returns>
        private Rect Layout(INode target, int x, int y, HashSet<INode> seen)
        {
            // A node already reached in this root's walk yields Rect.Empty, which callers skip, so
            // the first path to reach a shared node decides its position.
            if (!seen.Add(target))
            {
                return Rect.Empty;
            }

            // A node with no primary connector to an unplaced node is a leaf at the given corner.
            if (!target.Connectors.Any(c => !c.IsSecondary && !seen.Contains(c.Target)))
            {
                target.X = x;
                target.Y = y;
                return new Rect(target.X, target.Y, target.Width, target.Height);
            }
            else
            {
                // Rect.Empty acts as the identity for Union, so the first child's rectangle
                // becomes the bounds unchanged.
                Rect bounds = Rect.Empty;
                foreach (IEdge edge in target.Connectors)
                {
                    if (!edge.IsSecondary)
                    {
                        // Every primary child goes into one column, offset from the parent by the
                        // parent's width plus the horizontal spacing; secondary connectors never
                        // affect placement.
                        Rect childBounds = this.Layout(edge.Target, x + target.Width + this.StateHorizontalSpacing, y, seen);
                        if (childBounds.IsEmpty)
                        {
                            continue;
                        }
                        bounds.Union(childBounds);
                        // The next sibling starts one vertical spacing below the bottom of the
                        // previous sibling's whole subtree, so subtrees never overlap.
                        y = (int)childBounds.Bottom;
                        y += this.StateVerticalSpacing;
                    }
                }

                // When the children's column is shorter than the parent, the whole column is
                // shifted down so it centers on the parent. Example: parent height 100 and
                // children spanning 40 give dy = 30.
                if (bounds.Height < target.Height)
                {
                    var dy = (int)((target.Height - bounds.Height) / 2);
                        // A separate seen set is used so each descendant is shifted exactly once,
                        // even if it is reachable through more than one primary edge.
                        var seentranslate = new HashSet<INode>();
                    foreach (var edge in target.Connectors)
                    {
                        if (!edge.IsSecondary)
                        {
                        this.Translate(edge.Target, dy, seentranslate);
                        }
                    }
                    // The bounds are moved by the same dy so they match the shifted children
                    // before the parent is centered.
                    bounds.Y += dy;
                }

                target.X = x;
                // This centers the parent on its children. Continuing the example with top y0: the
                // bounds run from y0+30 to y0+70, with center y0+50, so the parent's Y becomes
                // y0+50-50 = y0, its original row.
                target.Y = (int)((bounds.Top + (bounds.Height / 2)) - (target.Height / 2d));
                bounds.Union(new Rect(target.X, target.Y, target.Width, target.Height));
                return bounds;
            }
        }

        /// <summary>
        /// Translates the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="y">The dy.</param>
        /// <param name="seen">The seen.</param>
        private void Translate(INode target, int y, HashSet<INode> seen)
        {
            // The set's Add result doubles as the visited check, so the shift recurses through
            // primary edges only and never moves a node twice.
            if (seen.Add(target))
            {
                target.Y += y;
                foreach (var edge in target.Connectors)
                {
                    if (!edge.IsSecondary)
                    {
                        this.Translate(edge.Target, y, seen);
                    }
                }
            }
        }

        /// <summary>
        /// Endpoints are derived from the current source and target rectangles, so both nodes must
        /// already be placed. An ArrowSource value other than the three handled leaves the edge
        /// coordinates untouched.
        /// </summary>
        private Rect Layout(IEdge edge)
        {
            Rect bounds = new Rect(edge.Source.X, edge.Source.Y, edge.Source.Width, edge.Source.Height);
            Rect bounds2 = new Rect(edge.Target.X, edge.Target.Y, edge.Target.Width, edge.Target.Height);

            if (edge.ArrowSource == ArrowSource.Center)
            {
                Point source = bounds.GetCenterPosition();
                Point target = bounds2.GetCenterPosition();
                Segment seg = new Segment(source.X, source.Y, target.X, target.Y);
                double sourcex, sourcey;
                // Because connectToCenter is true, each endpoint is the exact border crossing of
                // the center-to-center line. Example: source (0,0,100,50) and target
                // (200,0,100,50) give endpoints (100,25) and (200,25).
                seg.IntersectRect(bounds, out sourcex, out sourcey, true);
                double targetx, targety;
                seg.IntersectRect(bounds2, out targetx, out targety, true);
                edge.X = (int)sourcex;
                edge.Y = (int)sourcey;
                edge.EndX = (int)targetx;
                edge.EndY = (int)targety;
            }
            else if (edge.ArrowSource == ArrowSource.Bottom)
            {
                // When both nodes share a top edge (within 0.05), the line leaves from the
                // source's right side; otherwise it leaves from the middle of the source's bottom
                // edge.
                if (Math.Abs(bounds.Y - bounds2.Y) < 0.05)
                {
                    edge.X = (int)bounds.Right;
                    edge.Y = (int)(bounds.Y + (bounds.Height - 22) / 2);
                }
                else
                {
                    edge.X = (int)(bounds.Left + (bounds.Width / 2));
                    edge.Y = (int)bounds.Bottom;
                }
                // In both Bottom cases the end lands on the target's left edge, at the same height
                // offset the side start uses.
                edge.EndX = (int)bounds2.Left;
                edge.EndY = (int)(bounds2.Y + ((bounds2.Height - 22) / 2));
            }
            else if (edge.ArrowSource == ArrowSource.Right)
            {
                // The line runs straight from the source's right-middle to the target's
                // left-middle.
                edge.X = (int)bounds.Right;
                edge.Y = (int)(bounds.Y + bounds.Height / 2);
                edge.EndX = (int)bounds2.Left;
                edge.EndY = (int)(bounds2.Y + bounds2.Height / 2);
            }

            return new Rect(edge.X, edge.Y, edge.Width, edge.Height);
        }

        /// <summary>
        /// Treats the segment as the line y = m*x + b. The slope and intercept are cached in
        /// mutable fields, so the struct should be used through a variable rather than a readonly
        /// copy.
        /// </summary>
        private struct Segment
        {
            private readonly double _x1;
            private readonly double _y1;
            private readonly double _x2;
            private readonly double _y2;
            private double _m;
            private double _b;

            public Segment(double x1, double y1, double x2, double y2)
            {
                this._x1 = x1;
                this._x2 = x2;
                this._y1 = y1;
                this._y2 = y2;
                // NaN marks the slope and intercept as not yet computed; InitializeTerms fills
                // them on first use.
                this._m = double.NaN;
                this._b = double.NaN;
            }

            public void IntersectRect(Rect rect, out double x, out double y, bool connectToCenter)
            {
                this.InitializeTerms();

                // The sides are tested in order top, bottom, left, right, and the first hit wins.
                // If no side is crossed, both outputs are NaN.
                if (this.IntersectY(rect.Top, rect.Left, rect.Right, out x))
                {
                    y = rect.Top;
                    if (!connectToCenter)
                        x = rect.Left + rect.Width / 2;
                }
                else
                    if (this.IntersectY(rect.Bottom, rect.Left, rect.Right, out x))
                    {
                        y = rect.Bottom;
                        if (!connectToCenter)
                            x = rect.Left + rect.Width / 2;
                    }
                    else
                        if (this.IntersectX(rect.Left, rect.Top, rect.Bottom, out y))
                        {
                            x = rect.Left;
                            if (!connectToCenter)
                                y = rect.Top + rect.Height / 2;
                        }
                        else
                            if (this.IntersectX(rect.Right, rect.Top, rect.Bottom, out y))
                            {
                                x = rect.Right;
                                if (!connectToCenter)
                                    y = rect.Top + rect.Height / 2;
                            }
                            else
                            {
                                x = double.NaN;
                                y = double.NaN;
                            }
            }

            private void InitializeTerms()
            {
                // A vertical segment gives an infinite slope, which the intersect helpers test for
                // explicitly.
                if (double.IsNaN(this._m))
                {
                    this._m = (this._y2 - this._y1) / (this._x2 - this._x1);
                    this._b = this._y1 - this._m * this._x1;
                }
            }

            private bool IntersectX(double x, double y1, double y2, out double y)
            {
                double minX;
                double maxX;
                if (this._x1 < this._x2)
                {
                    minX = this._x1;
                    maxX = this._x2;
                }
                else
                {
                    minX = this._x2;
                    maxX = this._x1;
                }
                // The side's x must lie within the segment's own x-range, so only the segment is
                // tested, not the infinite line.
                if (x > maxX || x < minX)
                {
                    y = double.NaN;
                    return false;
                }
                // A vertical segment is parallel to the left and right sides, so it reports no
                // crossing there and falls through to the next test.
                if (double.IsInfinity(this._m))
                {
                    y = double.NaN;
                    return false;
                }
                // The crossing counts only if y lies within the side's vertical extent.
                y = x * this._m + this._b;
                return y >= y1 && y <= y2;
            }

            private bool IntersectY(double y, double x1, double x2, out double x)
            {
                double minY;
                double maxY;
                if (this._y1 < this._y2)
                {
                    minY = this._y1;
                    maxY = this._y2;
                }
                else
                {
                    minY = this._y2;
                    maxY = this._y1;
                }
                // The side's y must lie within the segment's y-range. Example: a horizontal
                // segment at y = 25 rejects a top side at y = 0.
                if (y > maxY || y < minY)
                {
                    x = double.NaN;
                    return false;
                }
                // For a vertical segment, every point has the same x, so the crossing is at its
                // x1.
                if (double.IsInfinity(this._m))
                {
                    x = this._x1;
                }
                else
                    if (Math.Abs(this._m - 0d) < 0.0001)
                    {
                        x = y - this._b;
                    }
                    else
                    {
                        x = (y - this._b) / this._m;
                    }
                // The crossing counts only if x lies on the side, between its left and right ends.
                return x >= x1 && x <= x2;
            }
        }
    }
}
