/*
 * Code-behind for the context menu's content, which reads its services and dismiss command from a
 * ControlPropertyEditorBoundViewModel DataContext and dismisses the menu whenever a contained item
 * reports that an action ran.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls.Design;
using System;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu
{
    public partial class ContextMenuContent : UserControl
    {
        public ContextMenuContent()
        {
            InitializeComponent();
            // Catches ActionExecuted bubbling up from any ContextMenuItem inside, since each item
            // raises it as a routed event.
            AddHandler(ContextMenuItem.ActionExecutedEvent, new RoutedEventHandler(ActionExecuted));
        }

        private ToolBars.ContextualPropertyEditor.ControlPropertyEditorBoundViewModel ViewModel
        {
            // The cast throws if the DataContext is set to any other type.
            get { return (ToolBars.ContextualPropertyEditor.ControlPropertyEditorBoundViewModel)DataContext; }
        }

        public void StopHighlighting()
        {
            ViewModel.Services.HighlightServices.StopHighlighting();
        }

        private void ActionExecuted(
            object sender,
            EventArgs e)
        {
            this.ViewModel.Dismiss.Execute();
        }
    }
}
