/*
 * Code-behind for the picker adorner's XAML content; it does nothing but load the layout.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public partial class PickerAdornerContent : UserControl
    {
        public PickerAdornerContent()
        {
            InitializeComponent();
        }
    }
}
