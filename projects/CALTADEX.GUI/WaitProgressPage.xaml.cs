/*
 * Code-behind of the page shown as a waiting overlay that displays a message text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Runtime.InteropServices.Automation;
namespace CALTADEX.GUI
{
    public partial class WaitProgressPage : Page
    {

        public string Message;

        public WaitProgressPage()
        {
            InitializeComponent();

            // Message is copied into the text block on Loaded, so it must be set before the page
            // loads.
            Loaded += (Sender, Args) =>
            {
                txtMessage.Text = Message;
            };
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
