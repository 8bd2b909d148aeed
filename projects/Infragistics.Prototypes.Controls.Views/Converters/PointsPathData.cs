/*
 * Turns a collection of shape points into a GeometryGroup of line segments that join consecutive
 * points, so a polyline model can be drawn as path data. A null or empty collection yields a fixed
 * placeholder figure instead, and converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class PointsPathData : DataConverter<DataCollection<Point>, Geometry>
    {
        public override Geometry Convert(DataCollection<Point> value, IConvertContext context)
        {
            var geometryGroup = new GeometryGroup();
            var polyline = context.Source as Polyline;
            var startVertexFound = true;

            // The placeholder is four lines through (5,5), (45,20), (5,35) and (45,45) and back to
            // (5,5), which gives a closed outline inside a roughly 50 by 50 area.
            if (value == null || value.Count == 0)
            {
                geometryGroup.Children.Add(new LineGeometry() { StartPoint = new System.Windows.Point(5, 5), EndPoint = new System.Windows.Point(45, 20) });
                geometryGroup.Children.Add(new LineGeometry() { StartPoint = new System.Windows.Point(45, 20), EndPoint = new System.Windows.Point(5, 35) });
                geometryGroup.Children.Add(new LineGeometry() { StartPoint = new System.Windows.Point(5, 35), EndPoint = new System.Windows.Point(45, 45) });
                geometryGroup.Children.Add(new LineGeometry() { StartPoint = new System.Windows.Point(45, 45), EndPoint = new System.Windows.Point(5, 5) });
            }
            else
            {
                var line = new LineGeometry();

                // Each vertex after the first ends the pending segment and starts the next one, so
                // points A, B, C give segments A-B and B-C. A single point gives an empty group,
                // and the last segment that was started is never added.
                foreach (var vertex in value.ToArray())
                {
                    if (startVertexFound)
                    {
                        line.StartPoint = polyline != null ? new System.Windows.Point(vertex.X, vertex.Y) : new System.Windows.Point(vertex.X, vertex.Y);
                        startVertexFound = false;
                    }
                    else
                    {
                        line.EndPoint = polyline != null ? new System.Windows.Point(vertex.X, vertex.Y) : new System.Windows.Point(vertex.X, vertex.Y);
                        geometryGroup.Children.Add(line);
                        line = new LineGeometry() { StartPoint = polyline != null ? new System.Windows.Point(vertex.X, vertex.Y) : new System.Windows.Point(vertex.X, vertex.Y) };
                    }
                }
            }

            return geometryGroup;
        }

        public override DataCollection<Point> ConvertBack(Geometry value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
    }
}
