/*
 * Exposes a LowerSectionBackground dependency property so that the brush for the control's lower
 * area can be set or bound from outside. The change callback copies each new brush onto the
 * LowerSection element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public partial class Licensed : UserControl
    {
         /// <summary>
         /// No default value is given, so the brush is null until set, and the callback runs only
         /// when the value actually changes.
         /// </summary>
         public static readonly DependencyProperty LowerSectionBackgroundProperty =
             DependencyProperty.Register("LowerSectionBackground", typeof(Brush), typeof(Licensed), new PropertyMetadata(OnLowerSectionBackgroundChanged));

        public Licensed()
        {
            InitializeComponent();
            
        }

        public Brush LowerSectionBackground
        {
            get { return (Brush)GetValue(LowerSectionBackgroundProperty); }
            set { SetValue(LowerSectionBackgroundProperty, value); }
        }

        private static void OnLowerSectionBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback receives the owner as a DependencyObject and casts it back
            // before touching the instance.
            var licensed = d as Licensed;
            if (licensed != null)
                licensed.LowerSection.Background = (Brush) e.NewValue;
        }
    }
}
