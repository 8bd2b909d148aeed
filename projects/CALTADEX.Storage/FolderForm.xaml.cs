/*
 * This page opens for hierarchical references that are folders; its OnNavigatedTo override has an
 * empty body.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace CALTADEX.Storage
{
    public partial class FolderForm : Page
    {
        public FolderForm()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
