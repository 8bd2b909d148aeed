/*
 * Turns left-button mouse input into selection changes and drag-and-drop reparenting in the view
 * designer. On button down it decides what the click means and stores that as a deferred action,
 * which runs on button up. While an element is dragged it moves the operation elements, tracks
 * which container is under the pointer, and calls DragOut/DragOver as that container changes. On
 * release it drops the elements into that container, or falls back to the root container. The
 * fields hold per-gesture state, and EndOperation clears all of it when a gesture ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tools;
using Infragistics.Prototypes.Model.Views;

using Control = Infragistics.Prototypes.Model.Views.Control;
using ModifierKeys = System.Windows.Input.ModifierKeys;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public partial class MouseInputTask : BaseTask
    {
        private readonly ViewDesignerServices _services;
        private readonly InteractiveOperationHelper _interactiveOperationHelper;
        private readonly ViewsMainTool _mainTool;
        private readonly PropertyEditorAdornerPolicy _propertyEditorAdornerPolicy;

        /// <summary>
        /// Container manager currently receiving DragOver calls; it is replaced only when the
        /// control under the pointer changes, and EndOperation sends it DragOut.
        /// </summary>
        private IContainerManager _hoveredContainer;
        /// <summary>
        /// Deferred action set during button down and run on button up, so selection changes and
        /// the property editor happen on release rather than on press.
        /// </summary>
        private Action _onButtonUp;
        /// <summary>
        /// Nearest SharedControl ancestor shared by the dragged elements; while it is set, drop
        /// targets must stay inside it.
        /// </summary>
        private SharedControl _sharedControlCommonParent;
        private bool _sharedControlChildSelected;
        /// <summary>
        /// Lazily computed flag: true when every operation element was added in the current key
        /// frame. Null means it has not been computed yet for this gesture.
        /// </summary>
        private bool? _allCreatedInCurrentScene;

        public MouseInputTask(ViewDesignerServices services, PropertyEditorAdornerPolicy propertyEditorAdornerPolicy)
        {
            _services = services;
            _interactiveOperationHelper = services.InteractiveOperationHelper;
            _propertyEditorAdornerPolicy = propertyEditorAdornerPolicy;

            SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown);
            SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove);
            SubscribeAndActivate(HoldMoveInput, OnHoldAndMove);
            SubscribeAndActivate(ReleaseInput, OnHoldRelease);
            // Button-up is only subscribed here; it is activated on each button down and
            // deactivated again after it runs, so it fires only for a press this task saw.
            Subscribe(LeftButtonUpInput, OnLeftButtonUp);

            _mainTool = _services.MainTool as ViewsMainTool;
        }

        #region Selection, PropertyObjectEditor, creation
        private static bool IsKeepCurrentSelection(InputGesture gesture)
        {
            // Any one of Control, Windows or Shift counts, even when combined with other
            // modifiers.
            return
                (gesture.Modifiers & ModifierKeys.Control) != 0 ||
                (gesture.Modifiers & ModifierKeys.Windows) != 0 ||
                (gesture.Modifiers & ModifierKeys.Shift) != 0;
        }

        private void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            HandleMouseButtonDown(e, false);
            Activate(LeftButtonUpInput);
        }

        private void HandleMouseButtonDown(ExecutedToolEventArgs e, bool isRightClick)
        {
            // Clears any deferred action left over from an earlier press before a new one is
            // chosen.
            ResetIntermediateState();

            var data = e.Parameter as GestureData;
            var inputGesture = ((MouseGesture) data.InputGesture);

            // Only a press with exactly Alt held asks the main tool to focus an interactive
            // creation task. If that succeeds, the press ends here with no deferred action.
            if (!isRightClick && inputGesture.Modifiers == ModifierKeys.Alt && _mainTool != null)
            {
                if (_mainTool.FocusInteractiveCreationTask(inputGesture.MousePosition))
                    return;
            }

            // Adorners that are hittable on button down take priority over the model under the
            // pointer.
            var hitModel =
                GetHitAdornerModel(
                    inputGesture,
                    adorner => adorner.HittableOnButtonDown) ??
                _services.GetHitModel(inputGesture.MouseHostPosition);

            var extendSelection = IsKeepCurrentSelection(inputGesture);

            var multiAction = data.Adorner as IMultiActionAdorner<InteractiveOperation>;

            // A click on empty space clears the selection on release, unless a selection-extending
            // modifier is held, in which case nothing happens.
            if (hitModel == null && multiAction == null)
            {
                if (!extendSelection)
                    _onButtonUp = () => _services.SelectionServices.UnselectAll();

                return;
            }

            // When a multi-action adorner reports a hit, that adorner owns the press and no
            // selection action is queued.
            var actionResult = multiAction != null ? multiAction.HitTest(inputGesture.MouseHostPosition) : null;
            if (actionResult != null)
                return;

            // Clicking the element that is already the only selection opens the property editor on
            // release instead of selecting it again.
            if (_services.SelectionServices.Selection.Count == 1 && _services.SelectionServices.Selection.Single() == hitModel)
            {
                _onButtonUp = () => _propertyEditorAdornerPolicy.DisplayOnSelection();
                return;
            }

            if (extendSelection)
                _onButtonUp = () => UpdateSelection(hitModel, true);
            else
                _onButtonUp = () => _services.SelectionServices.SelectOnly(hitModel);
        }

        private DataObject GetHitAdornerModel(MouseGesture gesture, Func<IHittableAdorner, bool> condition)
        {
            // The adorner hit test works in root-visual coordinates, unlike the model hit test
            // above, which uses the host position.
            var position = gesture.GetPosition(Application.Current.RootVisual);

            return _services.GetHitAdornerModel(position, condition);
        }

        private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
        {
            if (_onButtonUp != null)
                _onButtonUp();

            // EndOperation also clears _onButtonUp, so the deferred action runs at most once per
            // press.
            EndOperation();

            Deactivate(LeftButtonUpInput);
        }
        #endregion

        #region PressHoldAndMove
        private bool MustActivateHoveredElements()
        {
            // Container hover tracking applies only to Move operations. When some selected element
            // sits under a SharedControl, it also needs a single common SharedControl parent.
            return
                _interactiveOperationHelper.OperationType == InteractiveOperation.Move &&
                (!_sharedControlChildSelected || _sharedControlCommonParent != null);
        }

        /// <summary>
        /// Move and any value not listed count as not resizing; the edge and drawing operations
        /// listed below count as resizing.
        /// </summary>
        private static bool IsResize(InteractiveOperation interactiveOperation)
        {
            switch (interactiveOperation)
            {
                case InteractiveOperation.Move:
                    return false;

                case InteractiveOperation.Direct:
                case InteractiveOperation.Connect:
                case InteractiveOperation.Line:
                case InteractiveOperation.Sweep:
                case InteractiveOperation.N:
                case InteractiveOperation.S:
                case InteractiveOperation.E:
                case InteractiveOperation.W:
                    return true;
            }

            return false;
        }

        private void OnHoldAndMove(object sender, ExecutedToolEventArgs e)
        {
            if (_interactiveOperationHelper.HasElements)
            {
                var gestureData = e.Parameter as GestureData;
                var inputGesture = ((MouseGesture) gestureData.InputGesture);

                // The mouse position is converted from input coordinates into model-view canvas
                // coordinates before it drives the move and the container hit tests.
                var mousePosition = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(inputGesture.MousePosition);

                _interactiveOperationHelper.Move(mousePosition);

                if (MustActivateHoveredElements())
                    ActivateHoveredElements(mousePosition, inputGesture.MouseHostPosition);

                // Marked as handled only when there were elements to move; otherwise the gesture
                // is left for other handlers.
                gestureData.Handled = true;
            }
        }

        private void OnHoldRelease(object sender, ExecutedToolEventArgs e)
        {
            if (MustActivateHoveredElements())
            {
                var gestureData = e.Parameter as GestureData;
                var inputGesture = ((MouseGesture)gestureData.InputGesture);

                var mousePosition = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(inputGesture.MousePosition);

                // Updates the hover once more at the release point, so the drop uses the container
                // under the final position.
                ActivateHoveredElements(mousePosition, inputGesture.MouseHostPosition);

                // When no container accepts the drop and the elements are not confined to a shared
                // parent, every operation element is reparented to the root container.
                if (!TryAddToHoveredContainer(mousePosition) && _sharedControlCommonParent == null)
                {
                    var elements = _interactiveOperationHelper.OperationElements.ToList(); // clone since it changes
                    // Parts of composite controls are added as well, and Distinct stops a part
                    // from being added twice when it was also in the original list.
                    var compositeControlParts = elements.OfType<ICompositeControlPart>().ToList();
                    foreach (var compositeControlPart in compositeControlParts)
                        elements.AddRange(compositeControlPart.CompositeParts);

                    foreach (var element in elements.Distinct())
                    {
                        _services.AddChildTo(_services.GetRootContainer(), (Control)element);
                    }
                }
            }
            EndOperation();
        }

        private void CheckSharedControlSelection(DataObject element)
        {
            _sharedControlCommonParent = _services.TreeHelper.FirstAncestor<SharedControl>(element);
            _sharedControlChildSelected = _sharedControlCommonParent != null;
        }

        /// <summary>
        /// Example: A and B under SharedControl S and C with none gives childCount 2 and
        /// badChildCount 1, so a shared child counts as selected but the common parent is reset to
        /// null. Empty input leaves both reset.
        /// </summary>
        private void CheckSharedControlSelection(IEnumerable<DataObject> topLevel)
        {
            _sharedControlChildSelected = false;
            _sharedControlCommonParent = null;

            int childCount = 0;
            int badChildCount = 0;
            foreach (var element in topLevel)
            {
                var part = _services.TreeHelper.FirstAncestor<SharedControl>(element);
                if (part != _sharedControlCommonParent)
                {
                    if (_sharedControlCommonParent == null)
                    {
                        _sharedControlCommonParent = part;
                        childCount++;
                    }
                    else
                        badChildCount++;
                }
                else if (part == null)
                    badChildCount++;
                else
                    childCount++;
            }

            _sharedControlChildSelected = childCount > 0;
            if (badChildCount > 0)
                _sharedControlCommonParent = null;
        }


        private void ActivateHoveredElements(Point modelPosition, Point hostPosition)
        {
            ActivateHoveredContainers(modelPosition, hostPosition);
        }

        private void ActivateHoveredContainers(Point modelPosition, Point hostPosition)
        {
            var rectangle = _services.SelectionServices.Bounds;
            // With nothing being dragged or empty selection bounds, the hovered container is left
            // unchanged.
            if (!_interactiveOperationHelper.HasElements || rectangle == Rect.Empty)
                return;

            // Selection bounds are converted to root-visual coordinates for the overlap test in
            // IsValidContainer, while the CanDrop and DragOver calls below receive the
            // untransformed rectangle.
            var modelViewItemsBounds = _services.LayerServices.ModelViewToElementTransformation(Application.Current.RootVisual).TransformBounds(rectangle);
            IContainerManager newHoveredContainer = null;

            var elements = _interactiveOperationHelper.OperationElements;

            // When all elements share one parent and that parent does not ask for a drag-out, it
            // stays the candidate unless a valid container under the pointer takes over.
            var commonParent = GetParentContainerWhenUnique(elements);
            if (commonParent != null)
            {
                var parentManager = _services.ControlDesignServices.GetDesignPeer<IContainerManager>(commonParent.Control);
                if (!parentManager.ShouldDragOut(rectangle))
                    newHoveredContainer = parentManager;
            }

            // The loop overwrites the candidate each time, so the last valid container in
            // enumeration order that accepts the drop wins.
            foreach (var container in _services.TreeServices.GetTargetContainersAt(modelPosition, _services.LayerManager.ActiveContent, elements))
            {
                if (IsValidContainer(newHoveredContainer, container.Control, hostPosition, modelViewItemsBounds))
                {
                    var manager = _services.ControlDesignServices.GetDesignPeer<IContainerManager>(container.Control);
                    if (manager != null && manager.CanDrop(elements, rectangle))
                        newHoveredContainer = manager;
                }
            }

            if (newHoveredContainer == null)
            {
                if (_sharedControlCommonParent != null)
                    newHoveredContainer = _services.ControlDesignServices.GetDesignPeer<IContainerManager>(_sharedControlCommonParent.Instance);
                else //fallback : BUG LA-126 : always allow dragging over root of main scene
                    newHoveredContainer = _services.ControlDesignServices.GetDesignPeer<IContainerManager>(_services.GetRootContainer().Control);
            }

            // Snapping is on by default and is then set from whichever container ends up hovered.
            _interactiveOperationHelper.EnableSnapping = true;

            // The hovered container is treated as changed only when the reference and its control
            // both differ, so a new manager for the same control does not trigger
            // DragOut/DragOver.
            if (newHoveredContainer != _hoveredContainer && (newHoveredContainer == null || _hoveredContainer == null || newHoveredContainer.Control != _hoveredContainer.Control))
            {
                if (_hoveredContainer != null)
                    _hoveredContainer.DragOut();

                if (newHoveredContainer != null)
                {
                    newHoveredContainer.DragOver(elements, rectangle, modelPosition);
                    _interactiveOperationHelper.EnableSnapping = newHoveredContainer.EnableSnapping;
                }

                _hoveredContainer = newHoveredContainer;
            }
            else if (_hoveredContainer != null)
            {
                _hoveredContainer.DragOver(elements, rectangle, modelPosition);
                _interactiveOperationHelper.EnableSnapping = _hoveredContainer.EnableSnapping;
            }
        }

        private bool IsValidContainer(IContainerManager currentContainer, DataObject newContainer, Point hostPosition, Rect modelViewItemsBounds)
        {
            if (currentContainer != null && currentContainer.Control == newContainer)
                return false;

            // Walks newContainer together with its ancestors, so an element can never be dropped
            // into itself or into one of its own descendants.
            foreach (var container in _services.TreeHelper.GetAncestors(newContainer).Prefix(newContainer))
            {
                if (_interactiveOperationHelper.HasElement(container))
                    return false;

                if (container is SharedControl && container != _sharedControlCommonParent)
                {
                    // Computed at most once per gesture and cached; EndOperation resets it.
                    if (!_allCreatedInCurrentScene.HasValue)
                        _allCreatedInCurrentScene = _interactiveOperationHelper.OperationElements.All(e => _services.SceneEditorServices.WasAddedInCurrentKeyFrame(e));

                    // A SharedControl other than the common shared parent accepts elements only
                    // when all of them were added in the current key frame.
                    if (_allCreatedInCurrentScene == false)
                        return false;
                }
            }

            if (_services.TreeServices.HasSomeOuterElementOnTop(newContainer, modelViewItemsBounds, _interactiveOperationHelper.OperationElements))
                return false;

            // When the current container's metadata blocks elements dropped over containers, a new
            // container is accepted only if IsAncestor(new, current) is false and the new
            // container is visually over the current one at the host position.
            if (currentContainer != null && _services.ControlDesignServices.GetMetadata(currentContainer.Control).BlocksElementsDroppedOverContainers)
            {
                if (_services.TreeHelper.IsAncestor(newContainer, currentContainer.Control) ||
                    !_services.TreeServices.IsVisualOver(newContainer, currentContainer.Control, hostPosition))
                    return false;
            }

            // When the elements share a SharedControl parent, targets outside that parent are
            // rejected.
            if (_sharedControlCommonParent != null && !_services.TreeHelper.IsAncestor(_sharedControlCommonParent, newContainer))
                return false;

            return true;
        }

        private bool TryAddToHoveredContainer(Point modelViewMousePosition)
        {
            if (_hoveredContainer == null)
                return false;

            // A non-null result from Drop holds controls the hovered container did not take; these
            // are passed to the annotations layer's container manager.
            var viewDraggingControls = _hoveredContainer.Drop(_interactiveOperationHelper.OperationElements, _services.SelectionServices.Bounds, modelViewMousePosition);
            if (viewDraggingControls != null)
                viewDraggingControls = _services.ControlDesignServices.GetDesignPeer<IContainerManager>(_services.LayerManager.AnnotationsLayer).Drop(viewDraggingControls, _services.SelectionServices.Bounds, modelViewMousePosition);

            // Succeeds only when no controls are left after both drops; a false result makes
            // OnHoldRelease fall back to the root container.
            return viewDraggingControls == null;
        }

        private bool UpdateSelection(DataObject model, bool extendSelection)
        {
            // Not selected: select it, clearing the rest first unless extending. Already selected
            // and extending: unselect it and return false. Already selected without extending:
            // leave everything as it is.
            var alreadySelected = _services.SelectionServices.Selection.Contains(model);
            if (!alreadySelected)
            {
                if (!extendSelection)
                {
                    _services.SelectionServices.UnselectAll();
                    _services.SelectionServices.Select(model);
                }
                else
                {
                    _services.SelectionServices.Select(model);
                }
            }
            else if (extendSelection)
            {
                _services.SelectionServices.Unselect(model);
                return false;
            }

            return true;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Returns the ParentContainer shared by all items. It returns null as soon as two parents
        /// differ, and also for an empty sequence.
        /// </summary>
        private static IContainer GetParentContainerWhenUnique(IEnumerable<DataObject> items)
        {
            IContainer commonParent = null;
            foreach (var element in items)
            {
                // Every item is cast to Control, so the sequence must contain only controls.
                var aux = ((Control)element).ParentContainer;

                if (commonParent == null)
                    commonParent = aux;
                else if (aux != commonParent)
                {
                    commonParent = null;
                    break;
                }
            }
            return commonParent;
        }

        private void ResetIntermediateState()
        {
            _onButtonUp = null;
        }

        /// <summary>
        /// Runs after button up and after a drag release. It ends the hover with DragOut, clears
        /// the shared-control state and the cached key-frame flag, and drops any deferred action.
        /// </summary>
        private void EndOperation()
        {
            if (_hoveredContainer != null)
            {
                _hoveredContainer.DragOut();
                _hoveredContainer = null;
            }

            _sharedControlCommonParent = null;
            _allCreatedInCurrentScene = null;
            _sharedControlChildSelected = false;

            ResetIntermediateState();

            // The helper's operation is ended only if one is still in progress, so calling this
            // when no drag happened is harmless.
            if (_interactiveOperationHelper.InProgress)
                _interactiveOperationHelper.EndOperation();
        }
        #endregion
    }
}
