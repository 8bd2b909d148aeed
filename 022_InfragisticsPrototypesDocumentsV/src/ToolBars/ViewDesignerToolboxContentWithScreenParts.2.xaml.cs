/*
 * Code-behind for a tabbed toolbox whose constructor only loads the markup. SelectScreenParts
 * brings the ScreenPartsItem tab to the front of TabControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ViewDesignerToolboxContentWithScreenParts : UserControl
    {
        public ViewDesignerToolboxContentWithScreenParts()
        {
            InitializeComponent();

        }

        public void SelectScreenParts()
        {
            this.TabControl.SelectedItem = this.ScreenPartsItem;
        }
    }
}
