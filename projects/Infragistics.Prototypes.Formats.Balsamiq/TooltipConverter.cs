/*
 * Builds a tooltip inside a Group: a closed bubble outline whose pointer direction comes from the
 * "tooltipDirection" property, followed by a centred text label. ConvertAndAssign stores the
 * group, its bounds and the properties in fields before drawing. The outline and label helpers
 * read those fields, so they must run after that assignment. Each outline is a Polyline of
 * straight and cubic Bezier segments with fixed coordinates, then given the group's bounds. The
 * label is measured with a CharacterWidthMapper and placed vertically according to whether the
 * pointer heads south.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class TooltipConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Measures label text from its font family, style and size; the result's Height is used to
        /// place the label vertically.
        /// </summary>
        private CharacterWidthMapper _mapper = new CharacterWidthMapper();
        private Bounds _bounds;
        private BalsamiqControlProperties _properties;
        private Group _group;

        private bool HeadsSouth
        {
            // True for any direction beginning with "S", such as "SE" and "SW"; every other value
            // places the label as for a north-pointing tooltip.
            get { return _properties["tooltipDirection"].StartsWith("S"); }
        }

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _group = targetObject as Group;
            _properties = properties;
            _bounds = _group.GetBounds();
            // Only these four exact values draw an outline; any other direction gets no outline,
            // but the label is still added. The outline is added first, so it comes before the
            // label in Children.
            switch (properties["tooltipDirection"])
            {
                case "SE":
                    AddSETooltipPolyline();
                    break;
                case "SW":
                    AddSWTooltipPolyline();
                    break;
                case "NE":
                    AddNEooltipPolyline();
                    break;
                case "NW":
                    AddNWTooltipPolyline();
                    break;
            }
            AddLabel();
        }

        private void AddLabel()
        {
            var label = new Label();
            new TextPropertySetter(label, _properties).SetProperties();
            label.Align = System.Windows.TextAlignment.Center;
            var measure = _mapper.Measure(label.Text, label.FontFamily, label.FontStyle, label.FontSize);
            // South-pointing outlines put their pointer below the box, so the label is centred in
            // the top 70% of the height: a height of 100 and a text height of 20 give (int)(70 -
            // 20) / 2 = 25.
            if (HeadsSouth)
            {
                // The label starts 5 in from the left, is as wide as the group minus 5, and is as
                // tall as the measured text height, truncated to an int.
                label.SetBounds(Bounds.Create(5, (int)(_bounds.Height * 0.7 - measure.Height) / 2, _bounds.Width - 5, (int)measure.Height));
            }
            else
            {
                // For the other directions the expression reduces to (height - text height) / 2
                // before truncation: a height of 100 and a text height of 20 give (30 + 50) / 2 =
                // 40.
                label.SetBounds(Bounds.Create(5, (int)((_bounds.Height * 0.3 + (_bounds.Height * 0.7 - measure.Height)) / 2d), _bounds.Width - 5, (int)measure.Height));
            }
            _group.Children.Add(label);
        }

        /// <summary>
        /// Outline for "SE", in its own coordinates: a box from x 0 to 98 and y -10 to 24, its
        /// corners rounded by short Bezier segments. Its pointer leaves the bottom edge near x 70,
        /// dips to (77, 34) and rejoins at x 84, near the right side. The path starts and ends at
        /// (98, 20), and IsClosed joins the last segment to the start.
        /// </summary>
        private void AddSETooltipPolyline()
        {
            var polyline = new Polyline {
                StartPoint = new Point { X = 98, Y = 20 },
                Thickness = 2,
                IsClosed = true
            };
            polyline.SetBounds(Bounds.Create(0, 0, 98, 44));
            polyline.Segments.AddRange(new Segment[] {
                new Segment  { EndPoint = new Point { X = 98, Y = -6 } }, // step o
                new CubicBezierSegment { ControlPoint1 = new Point { X = 98, Y = -9 }, ControlPoint2 = new Point { X = 97, Y = -10}, EndPoint = new Point { X = 94, Y = -10 } }, // step q
                new Segment { EndPoint = new Point { X = 4, Y = -10 } }, // step r
                new CubicBezierSegment { ControlPoint1 = new Point { X = 1, Y = -10 }, ControlPoint2 = new Point { X = 0, Y = -9}, EndPoint = new Point { X = 0, Y = -7 } }, // step s
                new Segment { EndPoint = new Point { X = 0, Y = 21 } }, // step t
                new CubicBezierSegment { ControlPoint1 = new Point { X = 0, Y = 22 }, ControlPoint2 = new Point { X = 1, Y = 24}, EndPoint = new Point { X = 4, Y = 24 } }, // step u
                new CubicBezierSegment { ControlPoint1 = new Point { X = 17, Y = 24}, ControlPoint2 = new Point { X = 45, Y = 24}, EndPoint = new Point { X = 70, Y = 24} }, // step v
                new CubicBezierSegment { ControlPoint1 = new Point { X = 71, Y = 24}, ControlPoint2 = new Point { X = 75, Y = 31 }, EndPoint = new Point { X = 77, Y = 34 } }, // step w
                new CubicBezierSegment { ControlPoint1 = new Point { X = 80, Y = 30 }, ControlPoint2 = new Point { X = 84, Y = 24}, EndPoint = new Point { X = 84, Y = 24} }, // step x
                new CubicBezierSegment { ControlPoint1 = new Point { X = 92, Y = 24 }, ControlPoint2 = new Point { X = 94, Y = 24 }, EndPoint = new Point { X = 95, Y = 24 } }, // step y
                new CubicBezierSegment { ControlPoint1 = new Point { X = 96, Y = 24}, ControlPoint2 = new Point { X = 98, Y = 20}, EndPoint = new Point { X = 98, Y = 20}} // step z
            });

            // Whatever the earlier 98 by 44 bounds, the outline ends up with the group's full
            // bounds, as in the other three directions.
            polyline.SetBounds(Bounds.Create(0, 0, _bounds.Width, _bounds.Height));

            _group.Children.Add(polyline);
        }

        /// <summary>
        /// Outline for "SW": a box from x 0 to 98 and y -20 to 14 with rounded corners. Its pointer
        /// is a straight-edged notch on the bottom edge from x 14 to 29, with its tip at (22, 24),
        /// near the left side. The path starts and ends at (0, -16).
        /// </summary>
        private void AddSWTooltipPolyline()
        {
            var polyline = new Polyline {
                StartPoint = new Point {Y = -16},
                Thickness = 2, 
                IsClosed = true
            };

            polyline.Segments.AddRange(new Segment[] {
                new Segment { EndPoint = new Point { Y=10 } }, // step n
                new CubicBezierSegment { ControlPoint1 = new Point { Y = 13 }, ControlPoint2 = new Point { X = 1, Y = 14}, EndPoint = new Point { X = 4, Y = 14} }, // step o
                new Segment { EndPoint = new Point { X = 14, Y=14 } }, // step p
                new Segment { EndPoint = new Point { X = 22, Y=24 } }, // step q
                new Segment { EndPoint = new Point { X = 29, Y=14 } }, // step r
                new Segment { EndPoint = new Point { X = 94, Y=14 } }, // step s
                new CubicBezierSegment { ControlPoint1 = new Point { X = 97, Y = 14 }, ControlPoint2 = new Point { X = 98, Y = 13}, EndPoint = new Point { X = 98, Y = 11} }, // step t
                new Segment { EndPoint = new Point { X = 98, Y=-17 } }, // step u
                new CubicBezierSegment { ControlPoint1 = new Point { X = 98, Y = -18 }, ControlPoint2 = new Point { X = 97, Y = -20}, EndPoint = new Point { X = 94, Y=-20} }, //step v
                new CubicBezierSegment { ControlPoint1 = new Point { X = 86, Y = -20 }, ControlPoint2 = new Point { X = 4, Y = -20} , EndPoint = new Point { X = 3, Y=-20} }, // step w
                new CubicBezierSegment { ControlPoint1 = new Point { X = 2, Y = -20 }, ControlPoint2 = new Point { Y = -19}, EndPoint = new Point { Y=-16}} // step x

            });

            polyline.SetBounds(Bounds.Create(0, 0, _bounds.Width, _bounds.Height));

            _group.Children.Add(polyline);
        }

        /// <summary>
        /// Outline for "NE": the same box as "SE", x 0 to 98 and y -10 to 24. Here the pointer is a
        /// straight-edged notch on the top edge between x 84.4 and 68.8 that rises to (76.4, -20),
        /// near the right side.
        /// </summary>
        private void AddNEooltipPolyline()
        {
            var polyline = new Polyline {
                StartPoint = new Point { X = 98, Y = 20 },
                Thickness = 2,
                IsClosed = true
            };

            polyline.Segments.AddRange(new Segment[] {
                new Segment { EndPoint = new Point { X = 98, Y=-6 } }, // step o
                new CubicBezierSegment { ControlPoint1 = new Point { X = 98, Y = -9 }, ControlPoint2 = new Point { X = 97, Y = -10}, EndPoint = new Point { X = 94, Y = -10} }, // step q
                new Segment { EndPoint = new Point { X = 84.4, Y=-10 } }, // step r
                new Segment { EndPoint = new Point { X = 76.4, Y=-20 } }, // step s
                new Segment { EndPoint = new Point { X = 68.8, Y= -10 } }, // step t
                new Segment { EndPoint = new Point { X = 4, Y=-10 } }, // step u
                new CubicBezierSegment { ControlPoint1 = new Point { X = 1, Y = -10}, ControlPoint2 = new Point { Y = -9}, EndPoint = new Point { Y = -7 } }, // step v
                new Segment { EndPoint = new Point { Y = 21 } }, // step w
                new CubicBezierSegment { ControlPoint1 = new Point { Y = 22 }, ControlPoint2 = new Point { X = 1, Y = 24}, EndPoint = new Point { X = 4, Y = 24} }, // step x
                new CubicBezierSegment { ControlPoint1 = new Point { X = 12, Y = 24}, ControlPoint2 = new Point { X = 94, Y= 24} , EndPoint = new Point { X = 95, Y= 24} }, // step x
                new CubicBezierSegment { ControlPoint1 = new Point { X = 96, Y = 24}, ControlPoint2 = new Point { X = 98, Y = 23}, EndPoint = new Point { X = 98, Y=20} } // step x
            });

            polyline.SetBounds(Bounds.Create(0, 0, _bounds.Width, _bounds.Height));

            _group.Children.Add(polyline);
        }

        /// <summary>
        /// Outline for "NW" uses a square of roughly 0 to 100 instead: the top edge lies near y 0
        /// and the bottom at y 100. The pointer leaves the top edge near x 28.5, peaks at about
        /// (21.3, -29.8) and returns at x 14, all along curved segments. The path starts and ends
        /// at (0, 12.57).
        /// </summary>
        private void AddNWTooltipPolyline()
        {
            var polyline = new Polyline {
                StartPoint = new Point { Y = 12.5714285714286 }, 
                Thickness = 2, 
                IsClosed = true
            };

            polyline.Segments.AddRange(new Segment[] {
                new Segment { EndPoint = new Point { Y = 89.0808122982136 } }, // step n
                new CubicBezierSegment { ControlPoint1 = new Point { Y = 97 }, ControlPoint2 = new Point { X=1, Y = 100 }, EndPoint = new Point { X = 4.33852583021338, Y = 100 } }, // step o
                new Segment { EndPoint = new Point { X = 96.3527225061137, Y = 100 } }, // step p (*)
                new CubicBezierSegment { ControlPoint1 = new Point { X = 99, Y = 101 }, ControlPoint2 = new Point { X = 100, Y = 97 }, EndPoint = new Point { X = 100, Y = 90.6579890792162 } }, // step q (*)
                new Segment { EndPoint = new Point { X = 100, Y = 9.85323533533746 } }, // step r (*)
                new CubicBezierSegment { ControlPoint1 = new Point { X = 100, Y = 5 }, ControlPoint2 = new Point { X = 99 }, EndPoint = new Point { X = 96.353242122104 } }, // step s (*)
                new CubicBezierSegment { ControlPoint1 = new Point { X = 82.7781344134543, Y = 0.581294350380617 }, ControlPoint2 = new Point { X = 54.4211865197579, Y = 0.486782457192387}, EndPoint = new Point { X = 28.524143489316, Y = 0.305727847443087} }, // step t (*)
                new CubicBezierSegment { ControlPoint1 = new Point {X = 28, Y = -1}, ControlPoint2 = new Point { X = 23, Y = -21}, EndPoint = new Point { X = 21.332111945286, Y = -29.7880737219943}}, //step u (*)
                new CubicBezierSegment { ControlPoint1 = new Point {X = 18, Y = -18}, ControlPoint2 = new Point { X = 13.9620044282934, Y = -0.111612593105286}, EndPoint = new Point { X = 14 } }, // step v
                new CubicBezierSegment { ControlPoint1 = new Point {X = 6.40469225150821, Y = -0.0640285100290968 }, ControlPoint2 = new Point { X = 3.78918232609056 }, EndPoint = new Point { X = 3.2 } }, // step w
                new CubicBezierSegment { ControlPoint1 = new Point { X = 2, Y = 1 }, ControlPoint2 = new Point {}, EndPoint = new Point { Y = 12.5714285714286 } } // step x
            });

            polyline.SetBounds(Bounds.Create(0, 0, _bounds.Width, _bounds.Height));

            _group.Children.Add(polyline);
        }
    }
}
