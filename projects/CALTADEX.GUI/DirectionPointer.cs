/*
 * Draws a direction marker on a Canvas: a 24×24 white circle with a black outline and an arrow
 * polyline centred on the circle. The two orientation methods replace the arrow's transform with a
 * rotation plus a 1.5× scale. Стоянка hides the arrow and leaves the bare circle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CALTADEX.GUI
{
    public class DirectionPointer : Canvas
    {
        private Polyline Указатель;

        private bool _Стоянка;

		public Brush Fill
		{
			get
			{
				return Указатель.Fill;
			}
			set
			{
				// Sets the arrow's fill only. The circle keeps its white brush, and the arrow has
				// no fill until this is set.
				Указатель.Fill = value;
			}
		}

        public DirectionPointer()
        {
            var Круг = new Ellipse();
            Круг.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            Круг.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            Круг.StrokeThickness = 1;                       
            Круг.Width = 24;
            Круг.Height = 24;
            Children.Add(Круг);

            Указатель = new Polyline();
            // The points are centred on the polyline's own origin and span x −6 to 6, with the tip
            // at (6,0), so with no rotation the arrow points along +X.
            Указатель.Points.Add(new Point(-6, 2));
            Указатель.Points.Add(new Point(0, 2));
            Указатель.Points.Add(new Point(0, 4));
            Указатель.Points.Add(new Point(6, 0));
            Указатель.Points.Add(new Point(0, -4));
            Указатель.Points.Add(new Point(0, -2));
            Указатель.Points.Add(new Point(-6, -2));
            Указатель.Points.Add(new Point(-6, 2));
            Указатель.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            Указатель.StrokeThickness = 0.5;
            Children.Add(Указатель);

            // Places the arrow's origin at the circle's centre (12,12), so rotation and scaling
            // keep it centred.
            Canvas.SetLeft(Указатель, 12);
            Canvas.SetTop(Указатель, 12);

        }

        /// <summary>
        /// Свойство - Стоянка.
        /// </summary>
        public bool Стоянка
        {
            get { return _Стоянка; }
            set
            {
                _Стоянка = value;
                if (value)
                {
                    Указатель.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Указатель.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Метод, изменяющий угол поворота в зависимости от двух указанных точек.
        /// </summary>
        /// <param name="P1">Первая точка.</param>
        /// <param name="P2">Вторая точка.</param>
        public void ОриентироватьПоТочкам(Point P1, Point P2)
        {
            // a is the distance from P1 to P2. For coincident points it stays 0, and the default
            // unit vector (0,1) leaves the arrow pointing up.
            double a = Math.Sqrt((P2.X - P1.X) * (P2.X - P1.X) + (P2.Y - P1.Y) * (P2.Y - P1.Y));
            double x = 0, y = 1;

            if (a != 0)
            {
                x = (double)(P2.X - P1.X)/a;
                // The Y difference is reversed because screen Y grows downward, which turns (x,y)
                // into a unit vector in ordinary math orientation.
                y = (double)(P1.Y - P2.Y)/a; 

            }

            double s = Math.Acos(x) * 180 / Math.PI;
            // Acos only yields 0–180°, so a negative y selects the lower half. Example: P1=(0,0),
            // P2=(0,10) gives x=0, y=−1, s=90 then 270; the rotation of −270° points the arrow
            // down the screen, toward P2.
            if (y < 0) s = 360 - s;   
            
            TransformGroup trf = new TransformGroup();                
            // The angle is negated because a positive RotateTransform angle turns clockwise on
            // screen.
            trf.Children.Add(new RotateTransform { Angle = -s });
            trf.Children.Add(new ScaleTransform { ScaleX = 1.5, ScaleY = 1.5 });           
            Указатель.RenderTransform = trf;
        }

        /// <summary>
        /// Метод, изменяющий угол поворота в зависимости от угла.
        /// </summary>
        /// <param name="Угол">Угол поворота указателя.</param>
        public void ОриентироватьПоУглу(double Угол)
        {            
            TransformGroup trf = new TransformGroup();
            // The angle is used as given, in degrees measured clockwise from the arrow's rightward
            // rest direction.
            trf.Children.Add(new RotateTransform { Angle = Угол });
            trf.Children.Add(new ScaleTransform { ScaleX = 1.5, ScaleY = 1.5 });            
            Указатель.RenderTransform = trf;
        }
    }
}
