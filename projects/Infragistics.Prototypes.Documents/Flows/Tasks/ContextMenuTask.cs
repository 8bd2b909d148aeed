/*
 * Opens the flow designer's context menu on a right click and closes it on a left click or on any
 * selection change. The constructor subscribes to selection changes and activates both mouse
 * inputs, so the task listens from the moment it is created. On a right click it clears open
 * menus, picks the menu location, records the clicked model, and points the right-click connector
 * policy at that model. It then shows a menu only if that model has one.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Documents.Flows.Adorners.ContextMenu;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Tasks;
using System;
using System.Windows;
using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents.Flows.Tasks {
    /// <summary>
    /// Handles right click which display the Context Menu
    /// </summary>
    public class ContextMenuTask : BaseTask {
        #region Members

        /// <summary>
        /// Gives access to the selection, context menu and model-view services used below.
        /// </summary>
        private readonly FlowDesignerServices _services;
        private readonly RightClickConnectorPolicy _rightClickConnectorPolicy;
        /// <summary>
        /// Model under the most recent right click that hit a model item; it is passed to the
        /// connector policy and to the menu.
        /// </summary>
        private Infragistics.Models.Data.DataObject _selectedModel;

        #endregion Members

        #region Constructor

        public ContextMenuTask(FlowDesignerServices designerServices, RightClickConnectorPolicy rightClickConnectorPolicy) {
            _services = designerServices;
            // Any selection change closes an open menu; see OnSelectionChanged.
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;

            // task activations
            SubscribeAndActivate(BaseTask.RightButtonDownInput, ShowContextMenu);
            // A left click where this task is active closes all menus.
            SubscribeAndActivate(BaseTask.LeftButtonDownInput, CancelActionExecuted);

            // policies
            _rightClickConnectorPolicy = rightClickConnectorPolicy;
        }

        #endregion //Constructor

        #region Methods

        protected void ShowContextMenu(object sender, ExecutedToolEventArgs e) {
            // Clearing first keeps a menu from an earlier click from staying open next to the new
            // one.
            _services.ContextMenuServices.CleanAllContextMenus();
            var gestureData = (GestureData)e.Parameter;
            var mouseGesture = (MouseGesture)gestureData.InputGesture;

            Point location;
            // The cast gives null only when the gesture data carries no input gesture; the menu is
            // then placed at the item's top-left corner.
            if (mouseGesture != null) {
                location = mouseGesture.MouseHostPosition;
            } else {
                // Show it at the top-left corner of the item
                var rect = _services.ModelViewServices.GetBounds(_selectedModel);
                location = new Point(rect.Left, rect.Top);
            }

            var clickedModel = gestureData.ModelItem;
            // A right click on empty space clears menus and returns without showing one, leaving
            // _selectedModel and the policy unchanged.
            if (clickedModel == null) {
                return;
            }

            _selectedModel = clickedModel;

            // Update policies
            UpdatePoliciesForModel(_selectedModel);

            // Handled is set only when a menu is shown; otherwise the gesture stays unhandled.
            if (_services.ContextMenuServices.HasContextMenu(_selectedModel)) {
                _services.ContextMenuServices.ShowContextMenu(new[] { _selectedModel }, location);
                
                // Subscribed each time a menu is shown and removed by the handler itself when the
                // menu closes.
                _services.ContextMenuServices.MenuClosed += ContextMenuServicesMenuClosed;
                
                // Mark event as handled so the canvas task won't do its action
                gestureData.Handled = true;
            }
        }

        protected void CancelActionExecuted(object sender, ExecutedToolEventArgs e) {
            _services.ContextMenuServices.CleanAllContextMenus();
        }

        /// <summary>
        /// The handler only detaches itself; it pairs with the subscription made in
        /// ShowContextMenu.
        /// </summary>
        void ContextMenuServicesMenuClosed(object sender, EventArgs e) {
            _services.ContextMenuServices.MenuClosed -= ContextMenuServicesMenuClosed;
        }

        void UpdatePoliciesForModel(Infragistics.Models.Data.DataObject model) {
            // Switches the right-click connector policy to the clicked item before its menu
            // appears.
            _rightClickConnectorPolicy.ActivateOnItem(model);
        }

        void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Menus are cleared only when one is open, so ordinary selection changes cost a single
            // check.
            if (_services.ContextMenuServices.IsAnyContextMenuOpen()) {
                _services.ContextMenuServices.CleanAllContextMenus();
            }
        }

        #endregion // Methods
    }
}
