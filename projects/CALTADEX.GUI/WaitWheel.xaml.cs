/*
 * Draws a loading indicator of eight 8-pixel dots set 45 degrees apart on a ring inside
 * LayoutRoot, each fading from full to no opacity over 0.8 seconds and repeating. The fades start
 * 0.1 seconds apart, so the brightest dot appears to travel round the ring. The Animated property
 * starts the shared storyboard when true and stops it otherwise; dots start at opacity 0, so
 * nothing shows until it runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace CALTADEX.GUI
{
    public partial class WaitWheel : UserControl
    {
       
        static bool? ToBool(object Obj)
        {
            if (Obj == null) return null;
            if (Obj is string) return bool.Parse(Obj as string);
            return (bool?)Obj;
        }
        /// <summary>
        /// Reads also accept a string stored in the property, parsing it with bool.Parse, which
        /// throws on text other than true or false.
        /// </summary>
        public bool? Animated 
        {
            get 
            {
                var Val= GetValue(AnimatedProperty);
                if (Val is string) return bool.Parse(Val as string);
                return (bool?)Val;
            }
            set { SetValue(AnimatedProperty, value); }
        }
        public static readonly DependencyProperty AnimatedProperty =
        DependencyProperty.Register("Animated", typeof (bool?), typeof (WaitWheel), new PropertyMetadata(null,
       (Obj, Args) =>
       {
           // Null or false stops the storyboard, so the default null leaves it unstarted.
           var ww = Obj as WaitWheel;
           if (ww.Animated == true)
           {
               ww.Animations.Begin();
           }
           else
           {
               ww.Animations.Stop();
           }
       }
        ));
     
       


        Storyboard Animations = new Storyboard();

        public WaitWheel()
        {
            this.InitializeComponent();
            // Ring radius: half the root width less 8 and 4; for example a width of 60 gives 18.
            double Angle = this.LayoutRoot.Width / 2 - 8-4;
            double Rotatable = 0;
            double Delay = 0;

            var Brush = new SolidColorBrush(Color.FromArgb(255,50,50,100));
            for (int i = 0; i < 8; i++)
            {
                var Point = new Ellipse
                {
                    Width = 8,
                    Height = 8,
                    Fill = Brush,
                    Opacity = 0,
                };
                TransformGroup tg = new TransformGroup();

                // Transforms apply in order: centre the dot on the origin, push it out by the
                // radius, rotate it about the origin, then move the origin to the root's centre.
                tg.Children.Add(new TranslateTransform() { X = -4, Y = -4 });
                tg.Children.Add(new TranslateTransform() { X = Angle, Y = 0 });
                tg.Children.Add(new RotateTransform() { Angle = Rotatable });
                tg.Children.Add(new TranslateTransform() { X = this.LayoutRoot.Width / 2, Y = this.LayoutRoot.Height / 2 });
                Point.RenderTransform = tg;

                var Animation = new DoubleAnimation
                {
                    From = 1.0,
                    To = 0,
                    By = 0.1,
                    Duration = TimeSpan.FromSeconds(0.8),
                    RepeatBehavior = RepeatBehavior.Forever,
                    BeginTime = TimeSpan.FromSeconds(Delay),
                };
                Storyboard.SetTarget(Animation, Point);
                Storyboard.SetTargetProperty(Animation, new PropertyPath("Opacity"));
                Animations.Children.Add(Animation);
                this.LayoutRoot.Children.Add(Point);
                // Each next dot sits 45 degrees further round and begins fading 0.1 seconds later.
                Rotatable += 45;
                Delay += 0.1;
            }
        }
    }
}
