/*
 * Turns a target Polyline into a zigzag scribble for a Balsamiq scratch-out control. The line
 * width grows with the control's width, and the path is a fixed list of alternating high and low
 * points starting at the origin.
 */
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using System;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
     class ScratchOutConverter : BalsamiqControlConverter
     {
          public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
          {
               // Requires a Polyline; with any other target the as-cast gives null and the next
               // statement throws.
               var scratchOut = targetObject as Polyline;

               // The width is 3.5% of the control width, capped at 20 and rounded to a whole
               // number. A width of 200 gives 7, while 1000 would give 35 and is held at 20.
               scratchOut.Thickness = Math.Round(
                    Math.Min(scratchOut.GetBounds().Width * 0.035, 20.0), 0);
               // IsClosed is not set here. The points run from x 0 to 144 and y -25 to 106,
               // alternating between negative and larger positive y.
               scratchOut.StartPoint = new Point();
               scratchOut.Segments.AddRange(new[]
                    {
                         new Segment { EndPoint = new Point {X = 16, Y = -23} },
                         new Segment { EndPoint = new Point {X = 8, Y = 30} },
                         new Segment { EndPoint = new Point {X = 38, Y = -18} },
                         new Segment { EndPoint = new Point {X = 18, Y = 55} },
                         new Segment { EndPoint = new Point {X = 56, Y = -25} },
                         new Segment { EndPoint = new Point {X = 25, Y = 80} },
                         new Segment { EndPoint = new Point {X = 73, Y = -19} },
                         new Segment { EndPoint = new Point {X = 42, Y = 91} },
                         new Segment { EndPoint = new Point {X = 93, Y = -14} },
                         new Segment { EndPoint = new Point {X = 60, Y = 94} },
                         new Segment { EndPoint = new Point {X = 111, Y = -5} },
                         new Segment { EndPoint = new Point {X = 74, Y = 103} },
                         new Segment { EndPoint = new Point {X = 117, Y = 22} },
                         new Segment { EndPoint = new Point {X = 93, Y = 106} },
                         new Segment { EndPoint = new Point {X = 130, Y = 43} },
                         new Segment { EndPoint = new Point {X = 112, Y = 106} },
                         new Segment { EndPoint = new Point {X = 135, Y = 72} },
                         new Segment { EndPoint = new Point {X = 132, Y = 106} },
                         new Segment { EndPoint = new Point {X = 144, Y = 90} }
                    });
          }
     }
}
