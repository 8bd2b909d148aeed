/*
 * Draws snapping guides on a WPF canvas at a fixed zoom: padding and drop-area rectangles, dashed
 * alignment lines, secondary lines, measured segments with end ticks, and text baselines. Callers
 * pass document coordinates, which are multiplied by the zoom factor and, for lines, shifted half
 * a pixel by BuildSegment. Primary alignment calls record each side's covered span in LineInfo
 * fields. Secondary lines that refer to the main element are merged per side so that overlapping
 * ones become one line. WrapUpVisuals must run after all drawing calls: it trims secondaries where
 * a primary line already covers them, and it draws the center lines, which until then are only
 * accumulated.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    public class SnapCanvas : Canvas, ISnapCanvas
    {
        /// <summary>
        /// Stroke color shared by every alignment, secondary, segment, tick and split line; only
        /// the text baseline uses its own color.
        /// </summary>
        private static readonly System.Windows.Media.Color _Color = System.Windows.Media.Color.FromArgb(255, 255, 74, 255);

        private static readonly System.Windows.Media.Color _RectangleColor = System.Windows.Media.Color.FromArgb(16, 0, 0, 0);

        private static readonly System.Windows.Media.Color _DockingMatchColor = System.Windows.Media.Color.FromArgb(32, 0, 0, 0);

        private static readonly System.Windows.Media.Color _TextBaselineColor = System.Windows.Media.Color.FromArgb(96, 0, 0, 0);

        /// <summary>
        /// Half-length of the end ticks in screen pixels; LineSegmentCross turns it into document
        /// units.
        /// </summary>
        private const int LineSegmentCrossConstant = 3;

        /// <summary>
        /// The canvas zoom factor.
        /// </summary>
        private readonly double _zoom;

        /// <summary>
        /// Secondary alignment lines.
        /// </summary>
        private Collection<Line> _bottoms, _tops, _rights, _lefts;

        /// <summary>
        /// Primary alignment lines, for each dimension.
        /// </summary>
        private LineInfo _bottomAlignment, _topAlignment, _leftAlignment, _rightAlignment, _verticalCenterAlignment, _horizontalCenterAlignment;

        public SnapCanvas(double zoom)
        {
            // The argument is a percentage, so 150 becomes a factor of 1.5 that every drawing
            // method multiplies coordinates by.
            _zoom = zoom/100.0;
        }

        public double Zoom
        {
            get { return _zoom; }
        }

        private double LineSegmentCross
        {
            // In document units, so SolidLine's multiplication by zoom brings it back to a
            // constant pixel size: at zoom 1.5 this gives 2, drawn as 3 pixels.
            get { return SnapCanvas.LineSegmentCrossConstant / _zoom; }
        }

        public void PaddingRectangle(double x, double y, double w, double h)
        {
            // Empty or negative sizes draw nothing.
            if (w <= 0 || h <= 0)
            {
                return;
            }

            var rect = new Rectangle
            {
                Fill = new SolidColorBrush(_RectangleColor),
                Width = w * _zoom,
                Height = h * _zoom
            };

            Canvas.SetLeft(rect, x * _zoom);
            Canvas.SetTop(rect, y * _zoom);
            Children.Add(rect);
        }

        public void DockingRectangle(double x, double y, double w, double h, bool isMatch, bool includeCorners)
        {
            if (w <= 0 || h <= 0)
            {
                return;
            }

            // The style is looked up by key in the application resources, so those keys must be
            // defined there; "as Style" leaves the style null if the resource is not a Style.
            var rect = new ContentControl
            {
                Style = Application.Current.Resources[includeCorners ? "DropAreaWithCorners" : "DropArea"] as Style,
                Width = w * _zoom,
                Height = h * _zoom,
                Opacity = .35
            };

            // A matching drop area gets a darker background and is made far more opaque than the
            // default.
            if (isMatch)
            {
                rect.Background = new SolidColorBrush(_DockingMatchColor);
                rect.Opacity = 0.8;
            }

            Canvas.SetLeft(rect, x * _zoom);
            Canvas.SetTop(rect, y * _zoom);

            // The label only appears on non-matching areas whose scaled size is at least 60 by 20
            // pixels, so it fits inside; the fixed -30 and -9 pixel offsets roughly center it on
            // the area's midpoint.
            if (!isMatch && rect.Height >= 20 && rect.Width >= 60)
            {
                var text = new TextBlock
                {
                    Text = "drop here",
                    Opacity = .2,
                    FontSize = 12
                };

                Canvas.SetLeft(text, (x + (w / 2)) * _zoom - 30);
                Canvas.SetTop(text, (y + (h / 2)) * _zoom - 9);
                Children.Add(text);
            }

            // The rectangle is added after the label, so it renders above it.
            Children.Add(rect);
        }

        public void AlignmentLine(double x1, double y1, double x2, double y2, PlotSide side)
        {
            var line = BuildSegment(x1, y1, x2, y2, side, true);

            line.Stroke = new SolidColorBrush(_Color);
            line.StrokeDashArray = new DoubleCollection { 5, 2 };

            line.Opacity = .8;

            // UpdateAlignment records this line's span for its side; for the two center sides it
            // returns false, so those lines are not added here and are drawn once, merged, in
            // WrapUpVisuals.
            if (UpdateAlignment(line, side))
            {
                Children.Add(line);
            }
        }

        public void SecondaryLine(double x1, double y1, double x2, double y2, PlotSide side, bool refersToMainElement)
        {
            var line = BuildSegment(x1, y1, x2, y2, side, true);

            line.Stroke = new SolidColorBrush(_Color);
            line.StrokeDashArray = new DoubleCollection { 2, 2 };
            line.Opacity = .7;

            // Lines not tied to the main element are always drawn; the others are merged into
            // their side's collection and dropped when an existing line already covers them.
            if (!refersToMainElement || TryAddNewSecondaryLine(line, side))
            {
                Children.Add(line);
            }
        }

        public void HorizontalSegment(double x1, double x2, double y, bool useSlopingDelimiters)
        {
            // PlotSide.Bottom is used only for its half-pixel upward offset in BuildSegment.
            var line = BuildSegment(x1, y, x2, y, PlotSide.Bottom, true);

            line.Stroke = new SolidColorBrush(_Color);
            line.Opacity = .8;

            Children.Add(line);

            if (useSlopingDelimiters)
            {
                // Sloping ticks cross each end as a slash: at zoom 1 the tick at x2 runs from
                // (x2+2, y-3) to (x2-2, y+3).
                SolidLine(x2 + LineSegmentCross - 1, y - LineSegmentCross, x2 - LineSegmentCross + 1, y + LineSegmentCross);
                SolidLine(x1 + LineSegmentCross - 1, y - LineSegmentCross, x1 - LineSegmentCross + 1, y + LineSegmentCross);
            }
            else
            {
                // Straight ticks are vertical and sit half a unit inside the segment ends, from
                // y-3 to y+2 at zoom 1.
                SolidLine(x2 - .5, y - LineSegmentCross, x2 - .5, y + LineSegmentCross - 1);
                SolidLine(x1 + .5, y - LineSegmentCross, x1 + .5, y + LineSegmentCross - 1);
            }
        }

        public void VerticalSegment(double x, double y1, double y2, bool useSlopingDelimiters)
        {
            // PlotSide.Right shifts the line half a pixel left, so it is pixel-aligned.
            var line = BuildSegment(x, y1, x, y2, PlotSide.Right, true);

            line.Stroke = new SolidColorBrush(_Color);
            line.Opacity = .8;

            Children.Add(line);

            if (useSlopingDelimiters)
            {
                // Sloping ticks are slashes across each end, mirroring HorizontalSegment but
                // rotated to the vertical line.
                SolidLine(x - LineSegmentCross, y1 + LineSegmentCross - 1, x + LineSegmentCross, y1 - LineSegmentCross + 1);
                SolidLine(x - LineSegmentCross, y2 + LineSegmentCross - 1, x + LineSegmentCross, y2 - LineSegmentCross + 1);
            }
            else
            {
                // Straight ticks are horizontal and half a unit inside the segment ends.
                SolidLine(x - LineSegmentCross, y1 + .5, x + LineSegmentCross - 1, y1 + .5);
                SolidLine(x - LineSegmentCross, y2 - .5, x + LineSegmentCross - 1, y2 - .5);
            }
        }

        public void TextBaselineLine(double x1, double y1, double x2, double y2)
        {
            // Baselines are not tracked by the alignment or secondary logic; they are simply
            // drawn.
            var line = BuildSegment(x1, y1, x2, y2, PlotSide.Bottom, true);

            line.Stroke = new SolidColorBrush(_TextBaselineColor);
            line.StrokeDashArray = new DoubleCollection { 5, 2 };

            Children.Add(line);
        }

        public void WrapUpVisuals(Bounds bounds)
        {
            // Each call trims one side's secondaries against that side's primary span; vertical
            // sides compare Y spans, horizontal sides compare X spans.
            FilterSecondaries(_leftAlignment, _lefts, l => l.Y2, l => l.Y1, (l, v) => l.Y2 = v, (l, v) => l.Y1 = v, l => l.X1); // left alignment
            FilterSecondaries(_rightAlignment, _rights, l => l.Y2, l => l.Y1, (l, v) => l.Y2 = v, (l, v) => l.Y1 = v, l => l.X1);  // right alignment

            FilterSecondaries(_topAlignment, _tops, l => l.X2, l => l.X1, (l, v) => l.X2 = v, (l, v) => l.X1 = v, l => l.Y1); // top alignment
            FilterSecondaries(_bottomAlignment, _bottoms, l => l.X2, l => l.X1, (l, v) => l.X2 = v, (l, v) => l.X1 = v, l => l.Y1); // bottom alignment

            // The center spans are already in canvas pixels, so BuildSegment is told not to scale
            // again; the line is placed at half the scaled height of the given bounds.
            if (_horizontalCenterAlignment.HasValue)
            {
                var ty = (bounds.Height / 2) * _zoom;
                var line = BuildSegment(_horizontalCenterAlignment.Min, ty, _horizontalCenterAlignment.Max, ty, PlotSide.HorizontalCenter, false);
                line.Stroke = new SolidColorBrush(_Color);
                line.StrokeDashArray = new DoubleCollection { 5, 2 };
                line.Opacity = .8;
                Children.Add(line);
            }

            if (_verticalCenterAlignment.HasValue)
            {
                var tx = (bounds.Width / 2) * _zoom;
                var line = BuildSegment(tx, _verticalCenterAlignment.Min, tx, _verticalCenterAlignment.Max, PlotSide.VerticalCenter, false);
                line.Stroke = new SolidColorBrush(_Color);
                line.StrokeDashArray = new DoubleCollection { 5, 2 };
                line.Opacity = .8;
                Children.Add(line);
            }
        }

        /// <summary>
        /// No half-pixel offset here; the ticks are placed by the callers' own ±.5 and -1
        /// adjustments before scaling.
        /// </summary>
        private void SolidLine(double x1, double y1, double x2, double y2)
        {
            Children.Add(new Line
            {
                Stroke = new SolidColorBrush(_Color),
                StrokeThickness = 1,
                X1 = x1 * _zoom,
                Y1 = y1 * _zoom,
                X2 = x2 * _zoom,
                Y2 = y2 * _zoom
            });
        }

        /// <summary>
        /// existingLines is passed by ref so the side's collection can be created on first use.
        /// getMin and getMax must match how TryAddNewSecondaryLine ordered the coordinates, min
        /// first. Only the span along the line is compared; the fixed coordinate plays no part.
        /// </summary>
        private bool ProcessNewSecondaryLine(Line newLine, Func<Line, double> getMax, Func<Line, double> getMin, Action<Line, double> setMax, Action<Line, double> setMin, ref Collection<Line> existingLines)
        {
            if (existingLines == null)
            {
                existingLines = new Collection<Line>();
            }

            var remove = false;

            for (int i = 0; i < existingLines.Count; i++)
            {
                Line existingLine = existingLines[i];

                // Strict comparisons mean lines that only touch end to end, such as [0,10] and
                // [10,20], count as not overlapping and are kept apart.
                if (!((getMin(existingLine) >= getMax(newLine)) || (getMin(newLine) >= getMax(existingLine))))
                {
                    // An existing line lying fully within the new one is removed from the canvas
                    // and the collection, and scanning continues at the same index.
                    if ((getMin(existingLine) >= getMin(newLine) && getMax(existingLine) <= getMax(newLine)))
                    {
                        // existing "inside" 
                        Children.Remove(existingLine);
                        existingLines.RemoveAt(i);
                        i--;
                        continue;
                    }

                    // A new line covered by an existing one is rejected, so the caller does not
                    // add it to the canvas.
                    if (getMin(newLine) >= getMin(existingLine) && getMax(newLine) <= getMax(existingLine))
                    {
                        // new "inside" existing
                        return false;
                    }

                    // partial overlaps
                    if (getMin(existingLine) < getMin(newLine))
                    {
                        // Partial overlap widens the new line to the union: existing [0,10] with
                        // new [5,20] gives new [0,20]; existing [15,30] with new [5,20] gives
                        // [5,30].
                        setMin(newLine, getMin(existingLine));
                    }
                    else
                    {
                        setMax(newLine, getMax(existingLine));
                    }

                    Children.Remove(existingLine);
                    existingLines.RemoveAt(i);
                    remove = true;
                    // The widened line may now overlap lines already scanned, so the scan stops
                    // and restarts on the smaller collection.
                    break;
                }
            }

            if (remove)
            {
                // Each recursion removes one existing line, so it ends after at most as many
                // passes as there were lines.
                return ProcessNewSecondaryLine(newLine, getMax, getMin, setMax, setMin, ref existingLines);
            }

            existingLines.Add(newLine);
            return true;
        }

        private void FilterSecondaries(LineInfo primaryLine, Collection<Line> secondaryLines, Func<Line, double> getMax, Func<Line, double> getMin, Action<Line, double> setMax, Action<Line, double> setMin, Func<Line, double> getFixedDimension)
        {
            // Nothing is trimmed when the side had no secondaries or no primary line was recorded.
            if (secondaryLines == null || !primaryLine.HasValue)
            {
                return;
            }

            for (int i = 0; i < secondaryLines.Count; i++)
            {
                Line l = secondaryLines[i];
                // no intersection -> continue
                if ((getMin(l) >= primaryLine.Max || primaryLine.Min >= getMax(l)))
                {
                    continue;
                }

                // secondary inside primary -> remove secondary
                if (getMin(l) >= primaryLine.Min && getMax(l) <= primaryLine.Max)
                {
                    // The line leaves the canvas but stays in the collection.
                    Children.Remove(l);
                }
                else
                {
                    // Example with primary [40,60]: a secondary [10,50] is cut to [10,40], one at
                    // [50,90] becomes [60,90], and one at [10,90] is split into [10,40] plus a new
                    // piece [60,90].
                    if (getMin(l) < primaryLine.Min)
                    {
                        // intersects at max side 
                        if (getMax(l) > primaryLine.Max)
                        {
                            // primary inside secondary -> split in two lines
                            var piece = BuildSegment(l.X1, l.Y1, l.X2, l.Y2, PlotSide.None, false);
                            setMin(piece, primaryLine.Max);
                            piece.Stroke = new SolidColorBrush(_Color);
                            piece.StrokeDashArray = new DoubleCollection { 2, 2 };
                            piece.Opacity = .7;
                            Children.Add(piece);
                        }

                        setMax(l, primaryLine.Min);
                    }
                    else
                    {
                        // intersects at min side 
                        setMin(l, primaryLine.Max);
                    }
                }
            }
        }

        /// <summary>
        /// Coordinates are the line's scaled, offset canvas values truncated to int, so a span can
        /// lose a fraction of a pixel at each end. Each side keeps the widest span seen: the min of
        /// all minima and the max of all maxima.
        /// </summary>
        private bool UpdateAlignment(Line line, PlotSide side)
        {
            int iminx = (int)Math.Min(line.X1, line.X2);
            int imaxx = (int)Math.Max(line.X1, line.X2);
            int iminy = (int)Math.Min(line.Y1, line.Y2);
            int imaxy = (int)Math.Max(line.Y1, line.Y2);

            // Horizontal sides (Top, Bottom, HorizontalCenter) track the X span and vertical sides
            // the Y span. Any side not listed, such as None, records nothing and returns true.
            switch (side)
            {
                case PlotSide.VerticalCenter:
                    if (_verticalCenterAlignment.HasValue)
                    {
                        // The LineInfo fields are mutable structs held in fields, so these
                        // assignments update the stored value in place.
                        if (_verticalCenterAlignment.Min > iminy) _verticalCenterAlignment.Min = iminy;
                        if (_verticalCenterAlignment.Max < imaxy) _verticalCenterAlignment.Max = imaxy;
                    }
                    else
                    {
                        _verticalCenterAlignment.HasValue = true;
                        _verticalCenterAlignment.Min = iminy;
                        _verticalCenterAlignment.Max = imaxy;
                    }
                    return false;
                case PlotSide.HorizontalCenter:
                    if (_horizontalCenterAlignment.HasValue)
                    {
                        if (_horizontalCenterAlignment.Min > iminx) _horizontalCenterAlignment.Min = iminx;
                        if (_horizontalCenterAlignment.Max < imaxx) _horizontalCenterAlignment.Max = imaxx;
                    }
                    else
                    {
                        _horizontalCenterAlignment.HasValue = true;
                        _horizontalCenterAlignment.Min = iminx;
                        _horizontalCenterAlignment.Max = imaxx;
                    }
                    return false;
                case PlotSide.Bottom:
                    if (_bottomAlignment.HasValue)
                    {
                        if (_bottomAlignment.Min > iminx) _bottomAlignment.Min = iminx;
                        if (_bottomAlignment.Max < imaxx) _bottomAlignment.Max = imaxx;
                    }
                    else
                    {
                        _bottomAlignment.HasValue = true;
                        _bottomAlignment.Min = iminx;
                        _bottomAlignment.Max = imaxx;
                    }
                    break;
                case PlotSide.Top:
                    if (_topAlignment.HasValue)
                    {
                        if (_topAlignment.Min > iminx) _topAlignment.Min = iminx;
                        if (_topAlignment.Max < imaxx) _topAlignment.Max = imaxx;
                    }
                    else
                    {
                        _topAlignment.HasValue = true;
                        _topAlignment.Min = iminx;
                        _topAlignment.Max = imaxx;
                    }
                    break;
                case PlotSide.Left:
                    if (_leftAlignment.HasValue)
                    {
                        if (_leftAlignment.Min > iminy) _leftAlignment.Min = iminy;
                        if (_leftAlignment.Max < imaxy) _leftAlignment.Max = imaxy;
                    }
                    else
                    {
                        _leftAlignment.HasValue = true;
                        _leftAlignment.Min = iminy;
                        _leftAlignment.Max = imaxy;
                    }
                    break;
                case PlotSide.Right:
                    if (_rightAlignment.HasValue)
                    {
                        if (_rightAlignment.Min > iminy) _rightAlignment.Min = iminy;
                        if (_rightAlignment.Max < imaxy) _rightAlignment.Max = imaxy;
                    }
                    else
                    {
                        _rightAlignment.HasValue = true;
                        _rightAlignment.Min = iminy;
                        _rightAlignment.Max = imaxy;
                    }
                    break;
            }

            return true;
        }

        private bool TryAddNewSecondaryLine(Line line, PlotSide side)
        {
            // A line with no side is always added and never merged.
            if (side == PlotSide.None)
            {
                return true;
            }

            if (side == PlotSide.Left || side == PlotSide.Right)
            {
                // Swapping puts the smaller coordinate first, which the min/max selectors passed
                // to ProcessNewSecondaryLine rely on.
                if (line.Y1 > line.Y2)
                {
                    double temp = line.Y1;
                    line.Y1 = line.Y2;
                    line.Y2 = temp;
                }

                if (side == PlotSide.Left)
                {
                    return ProcessNewSecondaryLine(line, l => l.Y2, l => l.Y1, (l, v) => l.Y2 = v, (l, v) => l.Y1 = v, ref _lefts);
                }
                else
                {
                    return ProcessNewSecondaryLine(line, l => l.Y2, l => l.Y1, (l, v) => l.Y2 = v, (l, v) => l.Y1 = v, ref _rights);
                }
            }

            if (line.X1 > line.X2)
            {
                double temp = line.X1;
                line.X1 = line.X2;
                line.X2 = temp;
            }

            // Every remaining side other than Top, including the two center sides, is merged into
            // the bottom collection.
            if (side == PlotSide.Top)
            {
                return ProcessNewSecondaryLine(line, l => l.X2, l => l.X1, (l, v) => l.X2 = v, (l, v) => l.X1 = v, ref _tops);
            }
            else
            {
                return ProcessNewSecondaryLine(line, l => l.X2, l => l.X1, (l, v) => l.X2 = v, (l, v) => l.X1 = v, ref _bottoms);
            }
        }

        private Line BuildSegment(double x1, double y1, double x2, double y2, PlotSide side, bool considerZoomLevel)
        {
            double dy = 0, dx = 0;

            // A 1-pixel stroke centered on a whole-pixel boundary would blur across two pixels;
            // the half-pixel shift, inward for each edge, keeps it crisp. PlotSide.None gets no
            // shift.
            switch (side)
            {
                case PlotSide.Top:
                case PlotSide.HorizontalCenter: dy = .5; break;
                case PlotSide.Bottom: dy = -.5; break;
                case PlotSide.Left:
                case PlotSide.VerticalCenter: dx = .5; break;
                case PlotSide.Right: dx = -.5; break;
            }

            // Pass false when the coordinates are already scaled canvas pixels, as in
            // WrapUpVisuals and FilterSecondaries.
            if (considerZoomLevel)
            {
                return new Line
                {
                    StrokeThickness = 1,
                    X1 = x1 * _zoom + dx,
                    Y1 = y1 * _zoom + dy,
                    X2 = x2 * _zoom + dx,
                    Y2 = y2 * _zoom + dy
                };
            }

            return new Line
            {
                StrokeThickness = 1,
                X1 = x1 + dx,
                Y1 = y1 + dy,
                X2 = x2 + dx,
                Y2 = y2 + dy
            };
        }

        /// <summary>
        /// Span of a primary line along its side, in truncated canvas pixels; a default value with
        /// HasValue false means no line has been recorded for that side.
        /// </summary>
        private struct LineInfo
        {
            public int Min;
            public int Max;
            public bool HasValue;
        }
    }
}
