/*
 * Draws a red X inside a group as two single-segment lines with fixed start and end points. Each
 * line's thickness is 2.5 percent of the group's width plus height, capped at 20 and rounded, and
 * each line's bounds cover the whole group.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class RedXConverter : BalsamiqControlConverter
    {
        private Group _group;
        private Bounds _bounds;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _group = targetObject as Group;
            _bounds = _group.GetBounds();
            // These coordinates are constants and are not derived from the group bounds.
            _group.Children.Add(CreateLine(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = 9, Y = 108 },
                                           new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = 251, Y = 6 }));
            _group.Children.Add(CreateLine(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = -18, Y = -9 },
                                           new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = 224, Y = 93 }));
        }

        private Line CreateLine(Infragistics.Prototypes.Model.Views.Controls.Shapes.Point startingPoint, Infragistics.Prototypes.Model.Views.Controls.Shapes.Point endPoint)
        {
            Bounds groupBounds = _group.GetBounds();
            Line line;
            // A 200 by 120 group gives 5 + 3 = 8; a 500 by 400 group would give 22.5, which the
            // cap reduces to 20.
            line = new Line()
                       {
                           Thickness = System.Math.Round(System.Math.Min(groupBounds.Width * 0.025 + groupBounds.Height * 0.025, 20),0),
                           Color = System.Windows.Media.Color.FromArgb(0xFF, 0x7A, 0x18, 0x1D),
                           StartPoint = startingPoint
                       };
            line.Segments.Add(new Segment()
            {
                EndPoint = endPoint,
            });
            line.SetBounds(Bounds.Create(0, 0, _bounds.Width, _bounds.Height));
            return line;
        }
    }
}
