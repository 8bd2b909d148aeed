/*
 * Draws a color picker inside a Group as a filled rectangle with a small black triangle over its
 * lower-right corner. ConvertAndAssign stores the group, its bounds and the properties in fields
 * before calling AddRectangle and AddTriangle, which read those fields. The rectangle's fill comes
 * from the "color" key, so that key must be present.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class ColorPickerConverter : BalsamiqControlConverter
    {
        private const int TriangleOverlap = 4;
        private const int TriangleHeight = 8;
        private const int TriangleWidth = 9;
        private const int TriangleMarginFromRight = 12;

        /// <summary>
        /// These fields are overwritten on every call and read only by the helpers that the same
        /// call runs.
        /// </summary>
        private Group _group;
        private Bounds _bounds;
        private BalsamiqControlProperties _properties;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _group = targetObject as Group;
            _bounds = _group.GetBounds();
            _properties = properties;
            
            AddRectangle();
            AddTriangle();
        }

        private void AddRectangle()
        {
            var rectangle = new Rectangle() { Thickness = new Thickness(2) };
            // The height is Height - 8 + 4, so a 30-tall picker gets a 26-tall rectangle whose
            // bottom 4 pixels sit under the triangle.
            rectangle.SetBounds(Bounds.Create(0, 0, _bounds.Width, _bounds.Height - TriangleHeight + TriangleOverlap));
            new BalsamiqColorConverter().ConvertAndAssign(rectangle, Shape.BackgroundProperty, "color", _properties["color"]);
            _group.Add(rectangle);
        }

        private void AddTriangle()
        {
            // The path runs from (0,4) to (14,4) to (8,15) and back to (0,4), which forms a
            // downward-pointing arrow.
            var triangle = new Polyline() { StartPoint = new Point() { Y = TriangleOverlap } };
            triangle.Segments.AddRange(new[]
                {
                    new Segment { EndPoint = new Point() { X = 14, Y = TriangleOverlap } },
                    new Segment { EndPoint = new Point() { X = 8, Y = 15 } },
                    new Segment { EndPoint = new Point() { Y = TriangleOverlap }}
                });
            triangle.Background = Colors.Black;
            // A 100 by 30 picker places the 9 by 8 triangle at (88, 22), 12 pixels in from the
            // right edge.
            triangle.SetBounds(Bounds.Create(_bounds.Width - TriangleMarginFromRight, _bounds.Height - TriangleHeight, TriangleWidth, TriangleHeight));
            _group.Children.Add(triangle);
        }
    }
}
