using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ItemsMenu : UserControl
    {
        /// <summary>
        /// A button for each entry of its ItemsMenuViewModel (the data context).
        /// </summary>
        public ItemsMenu()
        {
            InitializeComponent();
        }  
    }
}
