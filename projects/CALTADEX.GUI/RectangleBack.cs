/*
 * Lays out children inside a rounded background rectangle that grows with them. The panel measures
 * to its largest child plus a margin on every side, sizes the background rectangle to that, and
 * arranges the background at the top-left corner with every other child inset by the margin.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace CALTADEX.GUI
{
    /// <summary>
    /// Панель с фоном, автоматически изменябщем размер двумя 
    /// закругленными под угол закругленными концами
    /// 
    /// </summary>
    public class RectangleBack: Panel
    {
        public Rectangle Фон;

        void УстановитьФон(Size Размер)
        {
            Фон.Width = Размер.Width;
            Фон.Height = Размер.Height;
        }
        public RectangleBack()
        {
            Фон = new Rectangle();
            // The field initializer for Отступ runs before this constructor body, so the corner
            // radius here is already 4.
            Фон.RadiusX = Отступ;
            Фон.RadiusY = Отступ;

            Children.Add(Фон);
        }
        double Отступ = 4;

        protected override Size MeasureOverride(Size ДоступныйРазмер)
        {
            var Размер = new Size();
            foreach (UIElement Ребенок in Children)
            {
                
                Ребенок.Measure(ДоступныйРазмер);
                // The background is skipped so that its previous size cannot keep the panel from
                // shrinking.
                if (Ребенок == Фон) continue;
                // Получить размер фона, необходимый для перерисовки
                if (Ребенок.DesiredSize.Width>Размер.Width)Размер.Width=  Ребенок.DesiredSize.Width;
                if (Ребенок.DesiredSize.Height > Размер.Height) Размер.Height = Ребенок.DesiredSize.Height;
            }
            // Example: children of 100x20 and 60x30 give 100x30, which becomes 108x38 with the
            // margin of 4.
            Размер.Width += Отступ*2;
            Размер.Height += Отступ * 2;
            УстановитьФон(Размер);
            return Размер;
        }

        protected override Size ArrangeOverride(Size ТребуемыйРазмер)
        {
            var Размер = new Size();
            foreach (UIElement Ребенок in Children)
            {
                // Распределить размер фона (он ведь был с запасом,
                // должен вернуть требуемый размер плюс отступы
                if (Ребенок == Фон)
                {
                    Ребенок.Arrange(new Rect(0,0,Ребенок.DesiredSize.Width, Ребенок.DesiredSize.Height));
                } else Ребенок.Arrange(new Rect(Отступ, Отступ, Ребенок.DesiredSize.Width, Ребенок.DesiredSize.Height));
                
            }
            // Returns the full size offered by the parent, not the measured one.
            Размер.Height = ТребуемыйРазмер.Height;
            Размер.Width = ТребуемыйРазмер.Width;
            return Размер;
        }
    }
}
