/*
 * Subclasses the framework Slider under the same name and adds three brush dependency properties
 * for the decrease track, the increase track and the thumb, which a template can bind to. Each
 * defaults to null and has no change callback, and all value handling stays in the base slider.
 */
using System.Windows;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    /// <summary>
    /// The base type is fully qualified because this class's own name hides the framework Slider
    /// inside this namespace.
    /// </summary>
    public class Slider : System.Windows.Controls.Slider
    {
        public static readonly DependencyProperty DecreaseBackgroundProperty =
            DependencyProperty.Register("DecreaseBackground", typeof(Brush), typeof(Slider), new PropertyMetadata(null));

        public static readonly DependencyProperty IncreaseBackgroundProperty =
            DependencyProperty.Register("IncreaseBackground", typeof(Brush), typeof(Slider), new PropertyMetadata(null));

        public static readonly DependencyProperty ThumbBackgroundProperty =
            DependencyProperty.Register("ThumbBackground", typeof(Brush), typeof(Slider), new PropertyMetadata(null));

        public Brush DecreaseBackground
        {
            get { return (Brush)GetValue(DecreaseBackgroundProperty); }
            set { SetValue(DecreaseBackgroundProperty, value); }
        }

        public Brush IncreaseBackground
        {
            get { return (Brush)GetValue(IncreaseBackgroundProperty); }
            set { SetValue(IncreaseBackgroundProperty, value); }
        }

        public Brush ThumbBackground
        {
            get { return (Brush)GetValue(ThumbBackgroundProperty); }
            set { SetValue(ThumbBackgroundProperty, value); }
        }
    }
}
