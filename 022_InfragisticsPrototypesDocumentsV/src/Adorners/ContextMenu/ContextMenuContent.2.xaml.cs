/*
 * Code-behind for the context menu content; it takes its view model from DataContext, forwards
 * highlight stopping to the services, and dismisses the menu once an action has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu
{
    public partial class ContextMenuContent
    {
        public ContextMenuContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast expects a ControlPropertyEditorBoundViewModel as DataContext; any other object
        /// throws InvalidCastException.
        /// </summary>
        private ControlPropertyEditorBoundViewModel ViewModel
        {
            get { return (ControlPropertyEditorBoundViewModel) DataContext; }
        }

        public void StopHighlighting()
        {
            ViewModel.Services.HighlightServices.StopHighlighting();
        }

        private void ActionExecuted(object sender, EventArgs e)
        {
            ViewModel.Dismiss.Execute();
        }

    }
}
