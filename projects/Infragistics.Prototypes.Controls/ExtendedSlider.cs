/*
 * A Slider with two extra brush properties, TrackBackground and ThumbBackground, both null by
 * default. The class only stores them, so they take effect through a style or template that binds
 * to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    public class ExtendedSlider : Slider
    {
        public ExtendedSlider()
            : base()
        {

        }

        public Brush TrackBackground
        {
            get { return (Brush)GetValue(TrackBackgroundProperty); }
            set { SetValue(TrackBackgroundProperty, value); }
        }
        /// <summary>
        /// No change callback, so the brush is applied only by whatever binds to it.
        /// </summary>
        public static readonly DependencyProperty TrackBackgroundProperty =
            DependencyProperty.Register("TrackBackground", typeof(Brush), typeof(ExtendedSlider), new PropertyMetadata(null));

        public Brush ThumbBackground
        {
            get { return (Brush)GetValue(ThumbBackgroundProperty); }
            set { SetValue(ThumbBackgroundProperty, value); }
        }
        public static readonly DependencyProperty ThumbBackgroundProperty =
            DependencyProperty.Register("ThumbBackground", typeof(Brush), typeof(ExtendedSlider), new PropertyMetadata(null));

    }
}
