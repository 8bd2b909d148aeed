/*
 * Shows and dismisses the view designer's right-click contextual property editor. A
 * right-button-up gesture runs ShowContextMenu, which gathers the controls and right-click adorner
 * models under the mouse, may change the sub-selection, and asks the lazily created
 * ContextualPropertyEditor to display for either the current selection or the single hit element.
 * Escape, selection or sub-selection changes, edited-state changes and removal of a displayed
 * model all call Dismiss. The editor's Dismissed event resets the open state, raises
 * ContextMenuOpenedChanged, detaches handlers attached at display time and releases the tool's
 * focused task. Removals that happen inside an undo transaction are buffered and only checked once
 * that transaction ends.
 */
namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Infragistics.Designers.Input;
    using Infragistics.Designers.Services;
    using Infragistics.Designers.Tools;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Documents.Adorners;
    using Infragistics.Prototypes.Documents.Tasks;
    using Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Prototypes.Documents.Views.Adorners;

    
    public class ContextMenuTask : BaseTask
    {
        /// <summary>
        /// Offset that Translate adds to the click point, so a click at (100, 40) places the menu
        /// at (105, 45).
        /// </summary>
        private static readonly Point _MenuDisplayDelta = new Point(5, 5);
        private readonly ViewDesignerServices _services;
        private readonly HighlightServices _highlightServices;
        private readonly PropertyEditorAdornerProvider _propertyEditorAdorner;
        /// <summary>
        /// Data objects removed from the visual tree while an undo transaction was active; they are
        /// checked against the open menu when the transaction ends.
        /// </summary>
        private readonly Collection<DataObject> _removedElements;
        private ContextualPropertyEditor _contextualPropertyEditor;
        /// <summary>
        /// Click position of the menu that is currently open; it is reset to null in the dismissed
        /// handler.
        /// </summary>
        private Point? _displayingContextMenuInPosition;

        /// <summary>
        /// Models whose exact runtime type is listed here are dropped from the models under the
        /// mouse; the comparison uses type equality, so derived types are kept.
        /// </summary>
        private readonly List<Type> _filteredTypes = new List<Type> { typeof(ListItemContent) };

        

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuTask"/> class.
        /// </summary>
        /// <param name="designerServices">The view services.</param>
        /// <param name="highlightServices">The highlight services.</param>
        /// <param name="propertyEditorAdornerProvider">The property editor adorner provider.</param>
        public ContextMenuTask(ViewDesignerServices designerServices, HighlightServices highlightServices, PropertyEditorAdornerProvider propertyEditorAdornerProvider)
        {
            _services = designerServices;
            _propertyEditorAdorner = propertyEditorAdornerProvider;

            // Any change to the selection or sub-selection while the menu is open dismisses it.
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
            _services.SelectionServices.SubSelectionChanged += OnSubSelectionChanged;

            _removedElements = new Collection<DataObject>();

            // Right-button-up opens the menu and Escape closes it.
            SubscribeAndActivate(RightButtonUpInput, ShowContextMenu);
            SubscribeAndActivate(EscapeKeyInput, CloseContextMenu);
            
            _highlightServices = highlightServices;
        }

        /// <summary>
        /// Occurs when context menu is opened changed.
        /// </summary>
        public event EventHandler<EventArgs> ContextMenuOpenedChanged;

        /// <summary>
        /// Gets or sets a value indicating whether the context menu is displaying.
        /// </summary>
        public bool DisplayingContextMenu { get; set; }

        /// <summary>
        /// Created on first access, and Dismissed is hooked only here, so the handler is attached
        /// once for the lifetime of this task.
        /// </summary>
        internal ContextualPropertyEditor PropertyEditor
        {
            get
            {
                if (_contextualPropertyEditor == null)
                {
                    _contextualPropertyEditor = new ContextualPropertyEditor(_services, _propertyEditorAdorner);
                    _contextualPropertyEditor.Dismissed += ContextualPropertyEditorDismissed;
                }

                return _contextualPropertyEditor;
            }
        }

        /// <summary>
        /// Handles the Executed event of the CloseContextMenu action.
        /// </summary>
        /// <param name="sender">The source of the action.</param>
        /// <param name="e">The value of the action.</param>
        protected void CloseContextMenu(object sender, ExecutedToolEventArgs e)
        {
            this.PropertyEditor.Dismiss(false);
        }

        /// <summary>
        /// Handles the Executed event of the ShowContextMenu action.
        /// </summary>
        /// <param name="sender">The source of the action.</param>
        /// <param name="e">The value of the action.</param>
        protected void ShowContextMenu(object sender, ExecutedToolEventArgs e)
        {
            // The action parameter must be a GestureData, otherwise this cast throws.
            var gestureData = (GestureData)e.Parameter;

            // The explicit cast yields null only for a null gesture, which ends the request
            // without showing anything.
            var gesture = (MouseGesture)gestureData.InputGesture;
            if (gesture == null)
            {
                return;
            }

            this._displayingContextMenuInPosition = gesture.MouseHostPosition;

            // The adorner is null when the click did not land on a multi-action adorner, and only
            // that case recomputes the hit element and sub-selection.
            this.DisplayContextMenu(this._displayingContextMenuInPosition.Value, gestureData.GetHitAdorner<IMultiActionAdorner<InteractiveOperation>>());

            gestureData.Handled = true;
        }

        /// <summary>
        /// Handles the Executed event of the CancelAction action.
        /// </summary>
        /// <param name="sender">The source of the action.</param>
        /// <param name="e">The value of the action.</param>
        protected void CancelActionExecuted(object sender, ExecutedToolEventArgs e)
        {
            // Runs the same cleanup as a dismissal without asking the editor to dismiss itself.
            ContextualPropertyEditorDismissed(sender, e);
        }

        private static Point Translate(Point position)
        {
            return new Point(position.X + _MenuDisplayDelta.X, position.Y + _MenuDisplayDelta.Y);
        }

        /// <summary>
        /// Any change in the scene's edited state closes the open menu; this handler is attached
        /// only while a menu is shown.
        /// </summary>
        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            this.PropertyEditor.Dismiss(false);
        }

        private void DisplayContextMenu(Point position, IMultiActionAdorner<InteractiveOperation> adorner)
        {
            // Stays true unless the hit element cannot be sub-selected; when false and the element
            // is not selected, the menu targets that element alone.
            bool containsSubSelectedModel = true;
            ViewElement innerHitModel = null;

            // Because && binds tighter than ||, a supported control qualifies if it is selectable,
            // or if it is locked or a hidden Control and either has no editable-container ancestor
            // or is a direct child of the current container's control.
            Func<ViewElement, bool> isControl = m => Features.SupportsControl(m.GetDataType().FullName)
                && (this._services.IsSelectable(m)
                        || (this._services.TreeServices.IsLocked(m) || (m is Control && !((Control)m).IsVisible))
                                && (_services.TreeHelper.FirstAncestor<IEditableContainer>(m) == null || m.ParentElement == _services.ContainerEditServices.CurrentContainer.Control));

            // Models of adorners that react to a right click, filtered by the same control
            // predicate.
            var hitModels = this._services
                .GetHitAdornerModels(position, a => a.HittableOnRightClick, o => o is ViewElement v && isControl(v))
                .ToList();

            var modelsUnderMouse = this._services.ModelViewServices
                .GetModelsAt<ViewElement>(position, o => o is ViewElement v && isControl(v))
                .ToList();

            if (adorner == null)
            {
                if (!hitModels.Any())
                {
                    // Without an adorner hit, the topmost model under the mouse is used, falling
                    // back to the active layer content.
                    innerHitModel = modelsUnderMouse.FirstOrDefault() ?? this._services.LayerManager.ActiveContent;
                }
                else
                {
                    innerHitModel = hitModels.FirstOrDefault();
                    // Adorner models not already in the list are appended, so this merge adds no
                    // duplicates.
                    modelsUnderMouse.AddRange(hitModels.Where(adornerModel => !modelsUnderMouse.Contains(adornerModel)));
                }

                // The sub-selection is only touched when the hit element differs from the current
                // one.
                if (this._services.SelectionServices.SubSelection != innerHitModel)
                {
                    if (this._services.IsSubSelectable(innerHitModel))
                    {
                        // A cell is activated only when the parent that should be selected while
                        // editing can itself be selected.
                        var dataContainerElement = _services.ControlDesignServices.GetParentToBeSelectedWhileEditing(innerHitModel);

                        if (_services.IsSelectable(dataContainerElement))
                        {
                            this._services.ControlDesignServices.ActivateCell(innerHitModel);
                        }
                    }
                    else
                    {
                        containsSubSelectedModel = false;
                        this._services.SelectionServices.ClearSubSelection();
                    }
                }
            }

            // Sub-selectable models are not offered as menu targets; if nothing remains, the
            // second overload dismisses instead of showing.
            modelsUnderMouse.RemoveAll(m => this._services.IsSubSelectable(m));
            modelsUnderMouse.RemoveAll(m => _filteredTypes.Any(f => m.GetType() == f));

            // When an adorner was hit, containsSubSelectedModel is still true, so the menu always
            // uses the current selection and sub-selection.
            if (containsSubSelectedModel || this._services.SelectionServices.Selection.Contains(innerHitModel))
            {
                this.DisplayContextMenu(this._services.SelectionServices.Selection.OfType<ViewElement>().ToList(), this._services.SelectionServices.SubSelection as ViewElement, modelsUnderMouse, position);
            }
            else
            {
                this.DisplayContextMenu(new[] { innerHitModel }, null, modelsUnderMouse, position);
            }

            // Attached on every display and detached again in ContextualPropertyEditorDismissed.
            this._services.SceneEditorServices.EditedStateChanged += this.EditedStateChanged;
            this._services.ModelViewServices.ModelRemovedFromVisualTree += this.ModelRemovedFromVisualTree;
            this._services.ModelViewServices.ModelAddedToVisualTree += this.ModelAddedToVisualTree;
        }

        private void DisplayContextMenu(ICollection<ViewElement> hitModels, ViewElement innerHitModel, ICollection<ViewElement> modelsUnderMouse, Point mousePosition)
        {
            // An empty target list closes any open menu rather than opening an empty one.
            if (modelsUnderMouse.Count == 0)
            {
                this.PropertyEditor.Dismiss(false);

                return;
            }

            // The menu opens only if this task already is, or successfully becomes, the active
            // tool's focused task; SetFocusedTask is not called when it already is.
            if (this._services.ToolServices.ActiveTool.FocusedTask == this
                || this._services.ToolServices.ActiveTool.SetFocusedTask(this))
            {
                this.PropertyEditor.DisplayForElements(hitModels, innerHitModel, modelsUnderMouse, Translate(mousePosition));
                this.DisplayingContextMenu = true;
                
                if (this.ContextMenuOpenedChanged != null)
                {
                    // Opening passes null event args, while dismissal forwards the args it
                    // received.
                    this.ContextMenuOpenedChanged(this, null);
                }
            }
        }

        private void ContextualPropertyEditorDismissed(object sender, EventArgs e)
        {
            // Clears any highlighting left by the menu before the open state is reset.
            this._highlightServices.StopHighlighting();

            this.DisplayingContextMenu = false;
            this._displayingContextMenuInPosition = null;

            if (this.ContextMenuOpenedChanged != null)
            {
                this.ContextMenuOpenedChanged(this, e);
            }
            
            this._services.SceneEditorServices.EditedStateChanged -= this.EditedStateChanged;
            this._services.ModelViewServices.ModelRemovedFromVisualTree -= this.ModelRemovedFromVisualTree;

            // The focused task is released only if it is still this task, so another task that
            // took focus is left alone.
            if (this._services.ToolServices.ActiveTool.FocusedTask == this)
            {
                this._services.ToolServices.ActiveTool.CleanFocusedTask();
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.DisplayingContextMenu)
            {
                this.PropertyEditor.Dismiss(false);
            }
        }

        private void OnSubSelectionChanged(object sender, EventArgs e)
        {
            if (this.DisplayingContextMenu)
            {
                this.PropertyEditor.Dismiss(false);
            }
        }

        private void ModelAddedToVisualTree(object sender, Designers.Layers.RenderedViewEventArgs e)
        {
            // An object added back to the visual tree is taken off the pending list, so it no
            // longer closes the menu when the transaction ends.
            _removedElements.Remove(e.DataObject);
        }

        private void ModelRemovedFromVisualTree(object sender, Designers.Layers.RenderedViewEventArgs e)
        {
            // Inside an undo transaction the check is deferred; Ended is subscribed only on the
            // first buffered removal, so it is attached once per batch.
            if (this._services.UndoRedoServices.ActiveTransaction != null)
            {
                if (_removedElements.Count == 0)
                    this._services.UndoRedoServices.Ended += UndoRedoServicesOnEnded;

                _removedElements.Add(e.DataObject);
                
                return;
            }

            // Outside a transaction the removal is checked right away.
            CloseWhenRefersToAnyDeletedModel(e.DataObject);
        }

        private bool CloseWhenRefersToAnyDeletedModel(DataObject model)
        {
            // Also closes when the editor has no display elements. PropertyEditor is read first,
            // so the backing field used below is never null.
            if (this.PropertyEditor.DisplayOnElements == null
                    || this.PropertyEditor.DisplayOnElements.Count == 0
                    || this.PropertyEditor.DisplayOnElements.Any(element => element.Model == model))
            {
                _contextualPropertyEditor.Dismiss(false);

                return true;
            }

            return false;
        }

        private void UndoRedoServicesOnEnded(object sender, Models.Data.Transactions.UndoableTransactionEndedEventArgs undoableTransactionEndedEventArgs)
        {
            // Detached first so the handler runs once per buffered batch.
            this._services.UndoRedoServices.Ended -= UndoRedoServicesOnEnded;

            // Stops at the first removed object that closes the menu, since the rest cannot close
            // it again.
            for (var index = 0; index < _removedElements.Count; index++)
            {
                if (CloseWhenRefersToAnyDeletedModel(_removedElements[index]))
                    break;
            }

            // Cleared so the next transaction starts with an empty buffer and subscribes to Ended
            // again.
            _removedElements.Clear();
        }
    }
}
