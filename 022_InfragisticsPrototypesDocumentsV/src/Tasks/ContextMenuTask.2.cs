/*
 * Shows a contextual property editor as a right-click menu over the designer surface, and closes
 * it on Escape, on a selection or sub-selection change, on an edited-state change, or when a model
 * it targets leaves the visual tree. A right-button release picks a hit model and a list of
 * candidate models under the pointer. These go to the editor only if this task holds, or can take,
 * the active tool's focus. While the menu is open the task listens to scene and visual-tree
 * events, and removals made during an undo transaction are checked only when it ends. Dismissals
 * funnel into OnContextMenuClosed, which resets state, detaches handlers and releases focus.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public class ContextMenuTask : BaseTask
    {
        /// <summary>
        /// Selection handlers stay attached for the task's whole lifetime, while the scene and
        /// visual-tree handlers are attached per right-click in DisplayContextMenu.
        /// </summary>
        public ContextMenuTask(ViewDesignerServices designerServices, HighlightServices highlightServices, PropertyEditorAdornerProvider propertyEditorAdornerProvider)
        {
            _services = designerServices;
            _propertyEditorAdorner = propertyEditorAdornerProvider;
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
            _services.SelectionServices.SubSelectionChanged += OnSubSelectionChanged;
            _removedElements = new Collection<DataObject>();

            SubscribeAndActivate(RightButtonUpInput, ShowContextMenu);
            SubscribeAndActivate(EscapeKeyInput, CloseContextMenu);

            _highlightServices = highlightServices;
        }

        /// <summary>
        /// Offset added by Translate, so a click at (100, 40) opens the menu at (105, 45).
        /// </summary>
        private static readonly Point _MenuDisplayDelta = new Point(5, 5);

        private readonly ViewDesignerServices _services;
        private readonly HighlightServices _highlightServices;
        private readonly PropertyEditorAdornerProvider _propertyEditorAdorner;
        /// <summary>
        /// Models removed from the visual tree during an active undo transaction, held until it
        /// ends; ModelAddedToVisualTree takes a model back out if it returns first.
        /// </summary>
        private readonly Collection<DataObject> _removedElements;
        private ContextualPropertyEditor _contextualPropertyEditor;
        private Point? _displayingContextMenuInPosition;

        /// <summary>
        /// Models of these types are never offered as candidates; matching uses the exact runtime
        /// type, so subclasses are kept.
        /// </summary>
        private readonly List<Type> _filteredTypes = new List<Type> { typeof(ListItemContent) };
        public bool DisplayingContextMenu { get; set; }

        /// <summary>
        /// Created lazily so the Dismissed handler is attached exactly once, whichever path first
        /// needs the editor.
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
        protected void CloseContextMenu(object sender, ExecutedToolEventArgs e)
        {
            PropertyEditor.Dismiss();
        }
        protected void ShowContextMenu(object sender, ExecutedToolEventArgs e)
        {
            // The hard casts throw if the parameter or gesture has another type, so the null check
            // only covers a missing gesture.
            var gestureData = (GestureData)e.Parameter;
            var mouseGesture = (MouseGesture)gestureData.InputGesture;
            if (mouseGesture == null)
                return;

            Point position = mouseGesture.MouseHostPosition;
            _displayingContextMenuInPosition = position;
            DisplayContextMenu(position, gestureData.Adorner as IMultiActionAdorner<InteractiveOperation>);
            gestureData.Handled = true;
        }

        /// <summary>
        /// Runs the same close cleanup as a dismissal of the editor.
        /// </summary>
        protected void CancelActionExecuted(object sender, ExecutedToolEventArgs e)
        {
            OnContextMenuClosed();
        }

        private static Point Translate(Point position)
        {
            return new Point(position.X + _MenuDisplayDelta.X, position.Y + _MenuDisplayDelta.Y);
        }

        void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            PropertyEditor.Dismiss();
        }

        /// <summary>
        /// When no adorner is passed, hitModel and the candidate list are resolved and filtered
        /// here; with an adorner, hitModel stays null and the models under the pointer are used
        /// unfiltered.
        /// </summary>
        private void DisplayContextMenu(Point position, IMultiActionAdorner<InteractiveOperation> adorner)
        {

            // Stays true unless the hit model forces the sub-selection to be cleared.
            var selectable = true;
            {
                // True when no group is being edited or the model lies outside the group being
                // edited.
                Func<DataObject, bool> outsideEditingGroup = m => !_services.GroupingServices.IsEditingGroup ||
                   !_services.TreeHelper.IsAncestor(_services.GroupingServices.CurrentEditingGroup, m);

                // True only when a group is being edited and the model's nearest Group ancestor is
                // that group.
                Func<DataObject, bool> insideEditingGroup = m => _services.GroupingServices.IsEditingGroup &&
                    _services.TreeHelper.FirstAncestor<Group>(m) == _services.GroupingServices.CurrentEditingGroup;

                Func<DataObject, bool> outsideGroup = m => _services.TreeHelper.FirstAncestor<Group>(m) == null;

                Func<DataObject, bool> isInvisible = m => m is Control && !((Control)m).IsVisible;

                DataObject hitModel = null;
                // Only models whose data type Features supports can be hit. A supported model is
                // rejected when it fails the first IsSelectable check, is unlocked and visible or
                // sits in a group other than the one being edited, and is inside the edited group
                // or fails the second check; so a locked or invisible model can still be hit.
                Func<DataObject, bool> hittable = m =>
                {
                    if (Features.SupportsControl(m.GetDataType().FullName))
                    {
                        if ((_services.IsSelectable(m, true, true, true, false) == false) &&
                            ((_services.TreeServices.IsLocked(m) == false && isInvisible(m) == false) ||
                            (outsideGroup(m) == false && insideEditingGroup(m) == false)) &&
                            (outsideEditingGroup(m) == false || _services.IsSelectable(m, false, false, true, true) == false))
                            return false;
                        return true;
                    }
                    return false;
                };

                // Adorner models that allow right-click hits; when any exist they take precedence
                // over plain models for hitModel.
                List<DataObject> hitAdornerModels = _services.GetHitAdornerModels(position, a => a.HittableOnRightClick, hittable).ToList();

                var modelsUnderMouse = _services.ModelViewServices.GetModelsAt(position, hittable).ToList();

                if (adorner == null)
                {
                    if (!hitAdornerModels.Any())
                    {
                        // Empty space falls back to the active layer content as hitModel; the
                        // candidate list stays empty, so the second overload dismisses instead of
                        // showing.
                        hitModel = modelsUnderMouse.FirstOrDefault() ?? _services.LayerManager.ActiveContent;
                    }
                    else
                    {
                        hitModel = hitAdornerModels.FirstOrDefault();
                        // Appends only adorner models not already listed, so no model appears
                        // twice.
                        modelsUnderMouse.AddRange(hitAdornerModels.Where(adornerModel => !modelsUnderMouse.Contains(adornerModel)));
                    }

                    modelsUnderMouse.RemoveAll(m => _services.IsSubSelectable(m));

                    // Drops each Group that is an ancestor of the hit model, keeping the hit model
                    // itself rather than its enclosing groups.
                    modelsUnderMouse.RemoveAll(m => m is Group && _services.TreeHelper.IsAncestor(m, hitModel));

                    modelsUnderMouse.RemoveAll(m => _filteredTypes.Any(f => m.GetType() == f));

                    // If the hit model is not already the sub-selection, a sub-selectable one
                    // becomes the active cell; any other model clears the sub-selection and makes
                    // selectable false.
                    if (_services.SelectionServices.SubSelection != hitModel)
                    {
                        if (_services.IsSubSelectable(hitModel))
                            _services.ControlDesignServices.ActivateCell(hitModel, true);
                        else
                        {
                            selectable = false;
                            _services.SelectionServices.ClearSubSelection();
                        }
                    }
                }
                // Example: right-clicking an unselected, non-sub-selectable control shows the menu
                // for that control alone with no inner model; if it was already selected, the
                // whole selection and sub-selection are used.
                if (selectable || _services.SelectionServices.Selection.Contains(hitModel))
                {
                    DisplayContextMenu(
                        _services.SelectionServices.Selection,
                        _services.SelectionServices.SubSelection,
                        modelsUnderMouse,
                        position);
                }
                else
                {
                    DisplayContextMenu(
                        new[] { hitModel },
                        null,
                        modelsUnderMouse,
                        position);
                }
            }
            // From here on, scene edits and visual-tree changes can close the menu;
            // OnContextMenuClosed detaches the first two of these handlers.
            _services.SceneEditorServices.EditedStateChanged += EditedStateChanged;
            _services.ModelViewServices.ModelRemovedFromVisualTree += ModelRemovedFromVisualTree;
            _services.ModelViewServices.ModelAddedToVisualTree += ModelAddedToVisualTree;
        }

        private void DisplayContextMenu(ICollection<DataObject> hitModels, DataObject innerHitModel, ICollection<DataObject> modelsUnderMouse, Point mousePosition)
        {
            // An empty candidate list leaves nothing to show, so any open editor is dismissed
            // instead.
            if (modelsUnderMouse.Count == 0)
            {
                PropertyEditor.Dismiss();
                return;
            }
            // The menu opens only if this task already has the active tool's focus or gains it;
            // otherwise the request is dropped.
            if ((_services.ToolServices.ActiveTool.FocusedTask == this || _services.ToolServices.ActiveTool.SetFocusedTask(this)))
            {
                PropertyEditor.DisplayForElements(hitModels, innerHitModel, modelsUnderMouse, Translate(mousePosition));
                DisplayingContextMenu = true;
                // The same event with null arguments reports both opening and closing, so
                // DisplayingContextMenu tells which happened.
                if (ContextMenuOpenedChanged != null)
                    ContextMenuOpenedChanged(this, null);
            }
        }

        private void ContextualPropertyEditorDismissed(object sender, EventArgs e)
        {
            OnContextMenuClosed();
        }
        /// <summary>
        /// Releases tool focus only if this task still holds it, so focus that another task has
        /// taken is left alone.
        /// </summary>
        private void OnContextMenuClosed()
        {
            _highlightServices.StopHighlighting();
            DisplayingContextMenu = false;
            _displayingContextMenuInPosition = null;
            if (ContextMenuOpenedChanged != null)
                ContextMenuOpenedChanged(this, null);
            _services.SceneEditorServices.EditedStateChanged -= EditedStateChanged;
            _services.ModelViewServices.ModelRemovedFromVisualTree -= ModelRemovedFromVisualTree;
            if (_services.ToolServices.ActiveTool.FocusedTask == this)
            {
                _services.ToolServices.ActiveTool.CleanFocusedTask();
            }
        }

        /// <summary>
        /// The menu's targets came from the previous selection, so any change while it is open
        /// closes it.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DisplayingContextMenu)
                PropertyEditor.Dismiss();
        }

        private void OnSubSelectionChanged(object sender, EventArgs e)
        {
            if (DisplayingContextMenu)
                PropertyEditor.Dismiss();
        }

        private void ModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            _removedElements.Remove(e.DataObject);
        }

        /// <summary>
        /// The Ended handler is attached only while the queue is empty, so one handler serves every
        /// removal in a transaction; outside a transaction the check runs at once.
        /// </summary>
        private void ModelRemovedFromVisualTree(object sender, RenderedViewEventArgs e)
        {
            if (_services.UndoRedoServices.ActiveTransaction != null)
            {
                // wait for end of transaction to see if hit model was really removed
                if (_removedElements.Count == 0)
                    _services.UndoRedoServices.Ended += UndoRedoServicesOnEnded;
                _removedElements.Add(e.DataObject);
                return;
            }
            CloseWhenRefersToAnyDeletedModel(e.DataObject);
        }

        /// <summary>
        /// Dismisses when the editor has no target elements or any target's model is the given one;
        /// returning true lets callers stop checking further models.
        /// </summary>
        private bool CloseWhenRefersToAnyDeletedModel(DataObject model)
        {
            if (PropertyEditor.DisplayOnElements == null || PropertyEditor.DisplayOnElements.Count == 0 || PropertyEditor.DisplayOnElements.Any(element => element.Model == model))
            {
                _contextualPropertyEditor.Dismiss();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Detaches itself so the next transaction re-arms it; the loop stops at the first model
        /// that closes the menu, and the queue is cleared either way.
        /// </summary>
        private void UndoRedoServicesOnEnded(object sender, UndoableTransactionEndedEventArgs undoableTransactionEndedEventArgs)
        {
            _services.UndoRedoServices.Ended -= UndoRedoServicesOnEnded;
            for (int i = 0; i < _removedElements.Count; i++)
            {
                if (CloseWhenRefersToAnyDeletedModel(_removedElements[i]))
                    break;
            }
            _removedElements.Clear();
        }

        public event EventHandler<EventArgs> ContextMenuOpenedChanged;
    }
}
