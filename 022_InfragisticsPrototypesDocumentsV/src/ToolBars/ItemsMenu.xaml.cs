using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ItemsMenu : UserControl
    {
        /// <summary>
        /// An empty placeholder control; its layout root has no children.
        /// </summary>
        public ItemsMenu()
        {
            InitializeComponent();
        }  
    }
}
