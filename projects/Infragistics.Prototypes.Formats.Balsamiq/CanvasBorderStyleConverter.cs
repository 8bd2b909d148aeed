/*
 * Sets a Rectangle's border from a style name. "square" and "dottedSolid" give thickness 2,
 * "roundedSolid" adds a corner radius of 7, and "none" gives thickness 0.
 */
using System;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using If = Infragistics;
using System.Windows;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class CanvasBorderStyleConverter : BalsamiqPropertyConverter
    {
		public override void ConvertAndAssign(Model.Views.Control targetObject, object value)
		{
            string borderStyle = value.ToString();
            // A target that is not a Rectangle yields null here, and any matching case then
            // throws.
            Rectangle rectangle = targetObject as Rectangle;

            switch (borderStyle)
            {
                case "none":
                    rectangle.Thickness = new Thickness(0);
                    break;

                case "square":
                    rectangle.Thickness = new Thickness(2);
                    break;

                case "roundedSolid":
                    rectangle.Thickness = new Thickness(2);
                    rectangle.CornerRadius = new CornerRadius(7);
                    break;

                case "dottedSolid":
                    rectangle.Thickness = new Thickness(2);
                    break;

                default:
                    // Any other style name fails rather than being ignored.
                    throw new ArgumentException("borderStyle : " + borderStyle);
            }
		}
    }
}
