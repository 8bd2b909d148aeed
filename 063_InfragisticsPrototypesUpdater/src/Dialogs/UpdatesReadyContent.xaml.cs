/*
 * Code-behind for the content of the UpdatesReady window; it holds a reference back to that
 * window.
 */
namespace Infragistics.Prototypes.Updater.Dialogs
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class UpdatesReadyContent : UserControl
    {
        public UpdatesReadyContent()
        {
            this.InitializeComponent();
        }

        public UpdatesReady ParentWindow { get; set; }
    }
}
