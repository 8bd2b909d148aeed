/*
 * User control whose LowerSectionBackground dependency property forwards whatever brush it
 * receives to the LowerSection element's Background, so the lower area can be styled or bound from
 * outside like an ordinary property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public partial class Licensed : UserControl
    {
        public Licensed()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty LowerSectionBackgroundProperty = DependencyProperty.Register(
            "LowerSectionBackground", typeof(Brush), typeof(Licensed), new PropertyMetadata(OnLowerSectionBackgroundChanged));

        public Brush LowerSectionBackground
        {
            get { return (Brush)GetValue(LowerSectionBackgroundProperty); }
            set { SetValue(LowerSectionBackgroundProperty, value); }
        }

        /// <summary>
        /// Runs on every value change; the as-cast skips objects of other types, and a null new
        /// value is copied through too, clearing the background.
        /// </summary>
        private static void OnLowerSectionBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Licensed licensed = d as Licensed;
            if (licensed != null)
            {
                licensed.LowerSection.Background = (Brush)e.NewValue;
            }
        }
    }
}
