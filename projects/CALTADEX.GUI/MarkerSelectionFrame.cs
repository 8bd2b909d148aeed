/*
 * A panel that, while Selected, draws four L-shaped corner brackets around its children. When
 * selected, measure adds 4 of padding per side and rounds the size up to even numbers. It then
 * rebuilds the brackets and shifts the whole panel's rendering by (-4, -4), so the content appears
 * at its unpadded position while the brackets stick out around it. When not selected, the brackets
 * are arranged to an empty rectangle, the transform is removed and the panel sizes to its content.
 * The constructor sets Selected to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace CALTADEX.GUI {
    /// <summary>
    /// Контрол, создающий окантовку вокруг заданного элемента
    /// </summary>
    public class MarkerSelectionFrame : Panel {
        private Path Фон = null!;
        /// <summary>
        /// The setter invalidates measure and arrange, so the frame appears or disappears on the
        /// next layout pass.
        /// </summary>
        public bool Selected { get { return _Selected; } set { _Selected = value; InvalidateMeasure(); InvalidateArrange(); } }
        private bool _Selected;
        double Отступ = 4;
        /// <summary>
        /// Fraction of the shorter side left open in the middle of each edge.
        /// </summary>
        double Разрыв = 0.4;
        /// <summary>
        /// Inset equal to half the 2-pixel stroke, so the stroke's outer side stays inside the
        /// bounds.
        /// </summary>
        double ОтступНаТолщину = 1;

        private void УстановитьФон(Size Размер) {
            double mn = Math.Min(Размер.Width, Размер.Height);
            // Arm length is the shorter side times 0.6, halved and truncated, then bumped to even.
            // For 40×30 this is 30*0.6/2 = 9, which is odd, so it becomes 10.
            double th = (int)(mn * (1 - Разрыв) / 2);
            if (((int)th & 1) != 0) th++;
            var sz = new Size(th, th);
 
            var g = new PathGeometry();
            // Each figure is an open L: from a point on one side, into the corner, then along the
            // other side. There are four figures, one per corner.
            var f = new PathFigure() { StartPoint = new Point(ОтступНаТолщину, th) };
            f.Segments.Add(new LineSegment() { Point = new Point(ОтступНаТолщину, ОтступНаТолщину) });
            f.Segments.Add(new LineSegment() { Point = new Point(th, ОтступНаТолщину) });
            g.Figures.Add(f);
            f = new PathFigure() { StartPoint = new Point(Размер.Width - th, ОтступНаТолщину) };
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - ОтступНаТолщину, ОтступНаТолщину) });
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - ОтступНаТолщину, th) });
            g.Figures.Add(f);

            f = new PathFigure() { StartPoint = new Point(Размер.Width - ОтступНаТолщину, Размер.Height - th) };
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - ОтступНаТолщину, Размер.Height - ОтступНаТолщину) });
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - th, Размер.Height - ОтступНаТолщину) });
            g.Figures.Add(f);
            
            f = new PathFigure() { StartPoint = new Point(ОтступНаТолщину, Размер.Height - th) };
            f.Segments.Add(new LineSegment() { Point = new Point(ОтступНаТолщину, Размер.Height - ОтступНаТолщину) });
            f.Segments.Add(new LineSegment() { Point = new Point(th, Размер.Height - ОтступНаТолщину) });
            g.Figures.Add(f);
            
            Фон.Data = g;
        }

        public MarkerSelectionFrame() {
            Selected = true;
            Фон = new Path();
            Фон.Stroke = new SolidColorBrush(Colors.Blue);
            // The 2-pixel stroke is centred on lines at inset 1, so it covers 0 to 2 from each
            // edge.
            Фон.StrokeThickness = 2;
            Children.Add(Фон);
        }

        protected override Size MeasureOverride(Size ДоступныйРазмер) {
            Size Возвращаемое = new Size();
            foreach (UIElement Элемент in Children) {
                Элемент.Measure(ДоступныйРазмер);
                if (Элемент == Фон) continue;
                if (Элемент.DesiredSize.Width > Возвращаемое.Width) Возвращаемое.Width = Элемент.DesiredSize.Width;
                if (Элемент.DesiredSize.Height > Возвращаемое.Height) Возвращаемое.Height = Элемент.DesiredSize.Height;
            }
            if (Selected) {
                Возвращаемое.Width += Отступ * 2;
                Возвращаемое.Height += Отступ * 2;
                // The int cast truncates before the parity check. Content 93 wide plus 8 gives
                // 101, which is rounded up to 102.
                if (((int)Возвращаемое.Width & 1) != 0) Возвращаемое.Width += 1;
                if (((int)Возвращаемое.Height & 1) != 0) Возвращаемое.Height += 1;

                УстановитьФон(Возвращаемое);
                // Shifts the panel's rendering up and left by the padding. Layout still reserves
                // the padded size.
                RenderTransform = new TranslateTransform() { X = -Отступ, Y = -Отступ };
            } else {
                // Clears the transform so unselected content renders at its layout position.
                RenderTransform = null;
            }

            return Возвращаемое;
        }
        protected override Size ArrangeOverride(Size ТребуемыйРазмер) {
            Size Возвращаемое = new Size();
            foreach (UIElement Элемент in Children) {
                if (Selected) {
                    if (Элемент == Фон)
                        Элемент.Arrange(new Rect(0, 0, Элемент.DesiredSize.Width, Элемент.DesiredSize.Height));
                    else
                        Элемент.Arrange(new Rect(Отступ, Отступ, Элемент.DesiredSize.Width, Элемент.DesiredSize.Height));
                } else {
                    // The outline stays a child but gets an empty rectangle, so nothing of it
                    // shows.
                    if (Элемент == Фон)
                        Элемент.Arrange(new Rect(0, 0, 0, 0));
                    else
                        Элемент.Arrange(new Rect(0, 0, Элемент.DesiredSize.Width, Элемент.DesiredSize.Height));
                }
            }
            // Takes the whole final size offered by the parent.
            Возвращаемое.Height = ТребуемыйРазмер.Height;
            Возвращаемое.Width = ТребуемыйРазмер.Width;
            return Возвращаемое;
        }

    }
}
