/*
 * Draws a color picker into the target Group as a rectangle filled with the "color" attribute,
 * plus a small black triangle near its lower-right corner. ConvertAndAssign stores the group, its
 * bounds and the properties in fields before AddRectangle and AddTriangle read them, so those
 * fields must be set first.
 */
namespace Infragistics.Prototypes.Formats.Balsamiq
{
    using Model.Views;
    using Model.Views.Controls;
    using Model.Primitives;
    using Model.Views.Controls.Shapes;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System.Windows.Media;
    using System.Windows;

    internal class ColorPickerConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// The triangle's box starts TriangleHeight above the bottom, and the rectangle ends
        /// TriangleOverlap below that, so the two overlap by 4 pixels.
        /// </summary>
        private const int TriangleOverlap = 4;
        private const int TriangleHeight = 8;
        private const int TriangleWidth = 9;
        private const int TriangleMarginFromRight = 12;

        private Group _group;
        private Bounds _bounds;
        private BalsamiqControlProperties _properties;

        public override void ConvertAndAssign(Prototypes.Model.Views.Control targetObject, BalsamiqControlProperties properties)
        {
            _group = targetObject as Group;
            _bounds = _group.GetBounds();
            _properties = properties;
            AddRectangle();
            AddTriangle();
        }

        private void AddRectangle()
        {
            var rectangle = new Prototypes.Model.Views.Controls.Shapes.Rectangle
                                        {
                                            Thickness = new Thickness(2)
                                        };
            // Height is H − 8 + 4 = H − 4: for a group 30 high, the rectangle is 26 high and the
            // triangle box spans 22 to 30.
            rectangle.SetBounds(Bounds.Create(0, 0, _bounds.Width, _bounds.Height - TriangleHeight + TriangleOverlap));

            new BalsamiqColorConverter().ConvertAndAssign(rectangle, Shape.BackgroundProperty, "color", _properties["color"]);

            _group.Add(rectangle);
        }

        private void AddTriangle()
        {
            var polyline = new Prototypes.Model.Views.Controls.Shapes.Polyline
                                   {
                                       StartPoint = new Prototypes.Model.Views.Controls.Shapes.Point { Y = TriangleOverlap }
                                   };

            // The points are (0,4), (14,4), (8,15) and back to (0,4), which closes the outline
            // into a triangle in the polyline's own coordinates.
            polyline.Segments.AddRange(new[]
                                           {
                                               new Prototypes.Model.Views.Controls.Shapes.Segment { EndPoint = new Prototypes.Model.Views.Controls.Shapes.Point { X = TriangleWidth + 5, Y = TriangleOverlap } },
                                               new Prototypes.Model.Views.Controls.Shapes.Segment { EndPoint = new Prototypes.Model.Views.Controls.Shapes.Point { X = 8, Y = 15 } },
                                               new Prototypes.Model.Views.Controls.Shapes.Segment { EndPoint = new Prototypes.Model.Views.Controls.Shapes.Point { Y = TriangleOverlap } }
                                           });

            polyline.Background = Colors.Black;
            // X is W − 12: for a 60-wide group the 9-wide box spans 48 to 57, which leaves 3
            // pixels at the right edge.
            polyline.SetBounds(Bounds.Create(_bounds.Width - TriangleMarginFromRight, _bounds.Height - TriangleHeight, TriangleWidth, TriangleHeight));
            _group.Children.Add(polyline);
        }
    }
}
