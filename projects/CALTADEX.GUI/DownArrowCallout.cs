/*
 * A panel that draws a rounded box with a downward arrow centred on its bottom edge, behind its
 * children. MeasureOverride sizes to the largest child plus padding on all sides plus the arrow
 * height below, then rebuilds the outline. ArrangeOverride places the outline at the origin and
 * stacks every child inside the padding. The outline's fill and stroke are exposed through
 * CalloutFill and CalloutStroke, and both default to blue.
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
    /// Контрол, похожий на баллон с текстом со стрелкой вниз
    /// </summary>
    public class DownArrowCallout : Panel {
        /// <summary>
        /// The outline path, the first child, left out of size calculations.
        /// </summary>
        private Path Фон = null!;
        double Радиус = 2;
        /// <summary>
        /// Height of the arrow band below the box. It is read on the next measure.
        /// </summary>
        public double ArrowHeight = 10;
        double БазаСтрелки = 15;
        double Отступ = 4;

        private void УстановитьФон(Size Размер) {
            var sz = new Size(Радиус, Радиус);
            // th is the gap from the end of the left corner to the start of the arrow base,
            // floored to a whole pixel so the base is centred. Width 100 gives (100-4-15)/2 =
            // 40.5, floored to 40.
            double th = Math.Floor((Размер.Width - Радиус*2 - БазаСтрелки) / 2);

            var g = new PathGeometry();
            // Starts at the left end of the arrow base on the box's bottom edge. The figure runs
            // left, up the left side, across the top, down the right side, and back along the
            // bottom.
            var f = new PathFigure() { StartPoint = new Point(Радиус + th + 0.5, Размер.Height - ArrowHeight + 0.5) };
            f.Segments.Add(new LineSegment() { Point = new Point(Радиус + 0.5, Размер.Height - ArrowHeight + 0.5) });
            f.Segments.Add(new ArcSegment() { Point = new Point(0.5, Размер.Height - ArrowHeight - Радиус + 0.5), IsLargeArc = false, SweepDirection = SweepDirection.Clockwise, Size = sz });
            f.Segments.Add(new LineSegment() { Point = new Point(0.5, Радиус + 0.5) });
            f.Segments.Add(new ArcSegment() { Point = new Point(Радиус + 0.5, 0.5), IsLargeArc = false, SweepDirection = SweepDirection.Clockwise, Size = sz });
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - Радиус - 1 + 0.5, 0.5) });
            f.Segments.Add(new ArcSegment() { Point = new Point(Размер.Width - 1 + 0.5, Радиус + 0.5), IsLargeArc = false, SweepDirection = SweepDirection.Clockwise, Size = sz });
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - 1 + 0.5, Размер.Height - ArrowHeight - Радиус - 1 + 0.5) });
            f.Segments.Add(new ArcSegment() { Point = new Point(Размер.Width - 1 - Радиус + 0.5, Размер.Height - ArrowHeight - 1 + 0.5), IsLargeArc = false, SweepDirection = SweepDirection.Clockwise, Size = sz });
            // For width 100 the base ends at x 57 (100-40-1-2). The tip is at x 49 (2+40+7) and y
            // Height-1, and the figure then closes back at x 42.
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - th - 1 - Радиус + 0.5, Размер.Height - ArrowHeight - 1 + 0.5) });
            f.Segments.Add(new LineSegment() { Point = new Point(Радиус + th + Math.Floor(БазаСтрелки/2) + 0.5, Размер.Height - 1 + 0.5) });
            f.Segments.Add(new LineSegment() { Point = new Point(Радиус + th + 0.5, Размер.Height - ArrowHeight + 0.5) });
            g.Figures.Add(f);
            
            Фон.Data = g;
        }

        /// <summary>
        /// Plain CLR properties that pass straight through to the path's brushes, so bindings
        /// cannot target them.
        /// </summary>
        public Brush? CalloutFill { get { return Фон.Fill; } set { Фон.Fill = value; } }
        public Brush? CalloutStroke { get { return Фон.Stroke; } set { Фон.Stroke = value; } }

        public DownArrowCallout() {
            Background = Graphics.TransparentBrush;
            Фон = new Path();
            Фон.Stroke = new SolidColorBrush(Colors.Blue);
            Фон.StrokeThickness = 1;
            Фон.Fill = new SolidColorBrush(Colors.Blue);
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
            // Content of 100×20 gives 108 by 20+8+10 = 38.
            Возвращаемое.Width += Отступ * 2;
            Возвращаемое.Height += Отступ * 2 + ArrowHeight;

            // The outline is rebuilt on every measure so it tracks the content size.
            УстановитьФон(Возвращаемое);

            return Возвращаемое;
        }
        protected override Size ArrangeOverride(Size ТребуемыйРазмер) {
            Size Возвращаемое = new Size();
            foreach (UIElement Элемент in Children) {
                if (Элемент == Фон)
                    Элемент.Arrange(new Rect(0, 0, Элемент.DesiredSize.Width, Элемент.DesiredSize.Height));
                else
                    Элемент.Arrange(new Rect(Отступ, Отступ, Элемент.DesiredSize.Width, Элемент.DesiredSize.Height));
            }
            // Takes the whole final size offered by the parent.
            Возвращаемое.Height = ТребуемыйРазмер.Height;
            Возвращаемое.Width = ТребуемыйРазмер.Width;
            return Возвращаемое;
        }

    }
}
