/*
 * Shows a notice that opens a promotion dialog when clicked, and stays hidden until a dialog is
 * supplied. The owner passes the dialog through Initialize, and the click handler forwards to that
 * stored dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.Promotion
{
    public partial class PromotionNotice : UserControl
    {
        IPromotionDialog _promotion;

        public PromotionNotice()
        {
            InitializeComponent();
            // Starts hidden, so nothing is visible until Initialize receives a non-null dialog.
            Visibility = Visibility.Collapsed;
        }

        public void Initialize(IPromotionDialog promotion)
        {
            // The animation runs only when the dialog reference changes, so repeating the same
            // call just refreshes visibility. Switching to null also starts it, but the notice is
            // then collapsed.
            if (_promotion != promotion)
            {
                _promotion = promotion;
                ((Storyboard)Resources["TurnOnAnimation"]).Begin();
            }
            Visibility = _promotion != null
                ? Visibility.Visible 
                : Visibility.Collapsed;
        }

        void ShowPromotionClick(object sender, RoutedEventArgs e)
        {
            // Guards against clicks that arrive before a dialog is supplied or after it is
            // cleared.
            if (_promotion != null)
            {
                _promotion.Show();
            }
        }
    }
}
