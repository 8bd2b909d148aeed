/*
 * A panel that draws a rounded balloon with a left-pointing arrow behind its children.
 * MeasureOverride measures every child and takes the largest width and height, not counting the
 * outline path. It then adds padding plus the arrow width and rebuilds the outline geometry for
 * that size. ArrangeOverride puts the outline at the origin and stacks every other child at the
 * same spot, past the arrow and padding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using CALTADEX.GUI;

namespace CALTADEX.GUI {
    /// <summary>
    /// Контрол, похожий на баллон с текстом со стрелкой
    /// </summary>
    public class Callout : Panel {
        /// <summary>
        /// The outline path, added as the first child in the constructor and left out of size
        /// calculations.
        /// </summary>
        private Path Фон = null!;
        double Радиус = 4;
        double ШиринаСтрелки = 10;
        /// <summary>
        /// Y coordinate of the arrow tip. It is read when the geometry is rebuilt during measure.
        /// </summary>
        public double ArrowHeight = 25;
        double БазаСтрелки = 10;
        double ВысотаБазыСтрелки = 15;
        double Отступ = 8;

        /// <summary>
        /// Traces one closed figure clockwise from the left edge just below the top-left corner.
        /// Every coordinate is shifted by 0.5 so the 1-pixel stroke lands on pixel centres. The
        /// right and bottom edges use Width-1 and Height-1 so the stroke stays inside the size.
        /// </summary>
        private void УстановитьФон(Size Размер) {
            var sz = new Size(Радиус, Радиус);

            var g = new PathGeometry();
            var f = new PathFigure() { StartPoint = new Point(ШиринаСтрелки + 0.5, Радиус + 0.5) };
            f.Segments.Add(new ArcSegment() { Point = new Point(ШиринаСтрелки + Радиус + 0.5, 0.5), IsLargeArc = false, SweepDirection = SweepDirection.Clockwise, Size = sz });
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - Радиус - 1 + 0.5, 0.5) });
            f.Segments.Add(new ArcSegment() { Point = new Point(Размер.Width - 1 + 0.5, Радиус + 0.5), IsLargeArc = false, SweepDirection = SweepDirection.Clockwise, Size = sz });
            f.Segments.Add(new LineSegment() { Point = new Point(Размер.Width - 1 + 0.5, Размер.Height - Радиус - 1 + 0.5) });
            f.Segments.Add(new ArcSegment() { Point = new Point(Размер.Width - 1 - Радиус + 0.5, Размер.Height - 1 + 0.5), IsLargeArc = false, SweepDirection = SweepDirection.Clockwise, Size = sz });
            f.Segments.Add(new LineSegment() { Point = new Point(ШиринаСтрелки + Радиус + 0.5, Размер.Height - 1 + 0.5) });
            f.Segments.Add(new ArcSegment() { Point = new Point(ШиринаСтрелки + 0.5, Размер.Height - Радиус - 1 + 0.5), IsLargeArc = false, SweepDirection = SweepDirection.Clockwise, Size = sz });
            // With the defaults, the left edge goes down to y 25 (15+10), out to the tip at (0,
            // 25), then back to y 15. The lower side of the arrow is therefore horizontal.
            f.Segments.Add(new LineSegment() { Point = new Point(ШиринаСтрелки + 0.5, ВысотаБазыСтрелки + БазаСтрелки + 0.5) });
            f.Segments.Add(new LineSegment() { Point = new Point(0.5, ArrowHeight + 0.5) });
            f.Segments.Add(new LineSegment() { Point = new Point(ШиринаСтрелки + 0.5, ВысотаБазыСтрелки + 0.5) });
            f.Segments.Add(new LineSegment() { Point = new Point(ШиринаСтрелки + 0.5, Радиус + 0.5) });
            g.Figures.Add(f);

            Фон.Data = g;
        }

        public Callout() {
            Фон = new Path();
            // A thickness of 1 matches the 0.5 offsets used in the geometry.
            Фон.StrokeThickness = 1;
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
            // Content of 100×20 gives 100+8*2+10 = 126 by 20+8*2 = 36.
            Возвращаемое.Width += Отступ * 2 + ШиринаСтрелки;
            Возвращаемое.Height += Отступ * 2;

            // The geometry is rebuilt on every measure, so the outline follows the content size.
            УстановитьФон(Возвращаемое);

            return Возвращаемое;
        }
        protected override Size ArrangeOverride(Size ТребуемыйРазмер) {
            Size Возвращаемое = new Size();
            foreach (UIElement Элемент in Children) {
                if (Элемент == Фон)
                    Элемент.Arrange(new Rect(0, 0, Элемент.DesiredSize.Width, Элемент.DesiredSize.Height));
                else
                    Элемент.Arrange(new Rect(Отступ + ШиринаСтрелки, Отступ, Элемент.DesiredSize.Width, Элемент.DesiredSize.Height));
            }
            // Takes the whole final size offered by the parent.
            Возвращаемое.Height = ТребуемыйРазмер.Height;
            Возвращаемое.Width = ТребуемыйРазмер.Width;
            return Возвращаемое;
        }

    }
}
