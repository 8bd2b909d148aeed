/*
 * Draws a rubber-band ellipse on a Canvas. BeginSelection stores the anchor point. Each
 * ChangeSelection call resizes and places the ellipse between the anchor and the current point.
 * GetSelectionFrame reports the bounding box left by the last ChangeSelection.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace CALTADEX.Maps
{
    public class EllipseSelection : SelectionTool
    {
        private Ellipse SelectedArea;
        private Point SelectionStartPoint;
        private int Width;
        private int Height;
        private int Left;
        private int Top;
        public override FrameworkElement BasicElement
        {
            get
            {
                return SelectedArea;
            }
        }
        public EllipseSelection()
        {
            SelectedArea = new Ellipse();
        }
        /// <summary>
        /// Only records the anchor; the ellipse keeps its previous size and position until
        /// ChangeSelection runs.
        /// </summary>
        public override void BeginSelection(Point Point)
        {
            SelectionStartPoint = Point;
        }
        public override void ChangeSelection(Point Point)
        {
            // Abs and Min keep the box valid whichever way the pointer moves: anchor (50,80) and
            // point (20,100) give Width 30, Height 20, Left 20, Top 80, each truncated to int.
            Width = (int)Math.Abs(Point.X - SelectionStartPoint.X);
            Height = (int)Math.Abs(Point.Y - SelectionStartPoint.Y);
            Left = (int)Math.Min(Point.X, SelectionStartPoint.X);
            Top = (int)Math.Min(Point.Y, SelectionStartPoint.Y);
            SelectedArea.Width = Width;
            SelectedArea.Height = Height;
            Canvas.SetLeft(SelectedArea, Left);
            Canvas.SetTop(SelectedArea, Top);
        }
        public override void GetSelectionFrame(out Point TopLeft, out Point BottomRight)
        {
            TopLeft = new Point(Left, Top);
            BottomRight = new Point(Left + Width, Top + Height);

        }
    }
}
