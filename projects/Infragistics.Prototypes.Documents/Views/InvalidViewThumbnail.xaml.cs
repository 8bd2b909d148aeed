/*
 * Code-behind for a user control whose content is defined entirely in XAML and loaded by
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views
{
    public partial class InvalidViewThumbnail : UserControl
    {
        public InvalidViewThumbnail()
        {
            this.InitializeComponent();
       }
    }
}
