/*
 * Shows the screen-part property popup when the toggle is clicked and closes it on dismiss.
 * Opening the popup also queues a refresh of the property editor inside it.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Prototypes.Controls;
    using System.Windows.Controls;

    public partial class ScreenPartProperties : UserControl
    {
        public ScreenPartProperties()
        {
            this.InitializeComponent();
            // Wired here, after InitializeComponent, because DropDownToggle is created by that
            // call.
            this.DropDownToggle.Click += DropDownToggleClick;
        }

        private void DropDownToggleClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.PropertiesPopup.IsOpen = true; 
            this.ScreenpartPropertyEditor.QueueUpdatePropertyEditor();
        }

        private void DismissibleContentDismiss(object sender, DismissEventArgs e)
        {
            PropertiesPopup.IsOpen = false;
        }

    }
}
