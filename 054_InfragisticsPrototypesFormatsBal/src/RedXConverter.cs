/*
 * Draws a red X over a group by adding two crossing lines to its children. Each line's thickness
 * scales with the group's size, and each line's bounds cover the whole group.
 */
using System;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Primitives;

using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// RedXConverter . 
    /// </summary>
    internal class RedXConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Target group of  RedXConverter
        /// </summary>
        private Group _group;

        /// <summary>
        /// Bounds of the _group
        /// </summary>
        private Model.Primitives.Bounds _bounds;

        /// <summary>
        /// Assign RedXConverter control the specified Balsamiq properties
        /// </summary>
        /// <param name="targetObject">The target object</param>
        /// <param name="properties">The properties to assign</param>
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            // The group and its bounds are stored in fields because CreateLine reads them, so they
            // must be set before either line is created.
            _group = targetObject as Group;
            _bounds = _group.GetBounds();

            // The endpoints are fixed values that do not depend on the group's bounds. Only the
            // thickness and the line bounds follow the group's size.
            _group.Children.Add(this.CreateLine(new Point { X = 9, Y = 108 }, new Point { X = 251, Y = 6 }));
            _group.Children.Add(this.CreateLine(new Point { X = -18, Y = -9 }, new Point { X = 224, Y = 93 }));
        }

        private Line CreateLine(Point startingPoint, Point endPoint)
        {
            Model.Primitives.Bounds parentBounds = _group.GetBounds();
            
            // Thickness is 2.5% of the width plus 2.5% of the height, rounded and capped at 20.
            // For example, 200×100 gives 7.5, which rounds to 8, and any width plus height of 800
            // or more gives 20.
            Line line = new Line
                        {
                            Thickness = Math.Round(Math.Min(parentBounds.Width * 0.025 + parentBounds.Height * 0.025, 20)),
                            Color = Color.FromArgb(255, 122, 24, 29),
                            StartPoint = startingPoint
                        };

            line.Segments.Add(new Segment { EndPoint = endPoint });
            // The bounds start at the group's origin and match its full width and height.
            line.SetBounds(Model.Primitives.Bounds.Create(0, 0, this._bounds.Width, this._bounds.Height));
            return line;
        }
    }
}
