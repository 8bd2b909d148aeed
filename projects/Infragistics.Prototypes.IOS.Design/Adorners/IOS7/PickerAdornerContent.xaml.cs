/*
 * Code-behind for the picker adorner's XAML content; it only loads the layout.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Adorners.IOS7
{
    public partial class PickerAdornerContent : UserControl
    {
        public PickerAdornerContent()
        {
            InitializeComponent();
        }
    }
}
