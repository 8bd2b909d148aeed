using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu
{
    /// <summary>
    /// The right-click menu of ContextMenuTask: a ContextMenuContent bound to its own
    /// ControlPropertyEditorBoundViewModel, opened at the pointer for the elements hit and closed
    /// by Dismiss or by the menu's own Dismiss command. It opens beside the property editor
    /// adorner of the PropertyEditorAdornerProvider, which it leaves alone.
    /// </summary>
    public class ContextualPropertyEditor
    {
        private readonly ViewDesignerServices _services;
        private readonly ControlPropertyEditorBoundViewModel _viewModel;
        private readonly Popup _popup = new Popup();

        public ContextualPropertyEditor(ViewDesignerServices services, PropertyEditorAdornerProvider propertyEditorAdornerProvider)
        {
            _services = services;
            _viewModel = new ControlPropertyEditorBoundViewModel(services);
            _viewModel.Dismissed += (sender, e) => Dismiss(false);
            _popup.Child = new ContextMenuContent { DataContext = _viewModel };
        }

        /// <summary>
        /// Raised when the menu closes.
        /// </summary>
        public event EventHandler<EventArgs> Dismissed;

        /// <summary>
        /// The elements the menu is shown for; none while it is closed.
        /// </summary>
        public ICollection<DataObjectTreeNode> DisplayOnElements
        {
            get { return _popup.IsOpen ? _viewModel.DisplayOnElements : null; }
        }

        /// <summary>
        /// Opens the menu at the position (in the root visual's coordinates) for the hit elements,
        /// listing the other elements under the pointer.
        /// </summary>
        public void DisplayForElements(ICollection<ViewElement> hitModels, ViewElement innerHitModel, ICollection<ViewElement> modelsUnderMouse, Point position)
        {
            _viewModel.UpdateDisplayOnElements(hitModels, innerHitModel, modelsUnderMouse);
            _popup.PlacementTarget = Application.Current.RootVisual;
            _popup.Placement = PlacementMode.Relative;
            _popup.HorizontalOffset = position.X;
            _popup.VerticalOffset = position.Y;
            _popup.IsOpen = true;
        }

        /// <summary>
        /// Closes the menu, if open, and raises Dismissed; with notifyViewModel the menu's view model
        /// also closes its edit dialogs.
        /// </summary>
        public void Dismiss(bool notifyViewModel)
        {
            if (!_popup.IsOpen)
                return;
            _popup.IsOpen = false;
            if (notifyViewModel)
                _viewModel.Dismiss.Execute();
            var handler = Dismissed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
