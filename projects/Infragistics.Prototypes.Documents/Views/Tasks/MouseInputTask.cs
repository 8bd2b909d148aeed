/*
 * Turns mouse and space-key gestures on the view designer canvas into selection changes and into
 * move or resize operations. A button press records what was hit and defers the selection change
 * to a closure that runs on button up. A press-hold-move starts an operation through the shared
 * interactive operation helper; later moves update it and look for a container under the pointer,
 * and the release drops the moved controls into that container. Holding space switches to
 * container-add mode, in which the hovered container gets drag-over calls instead of only a drop
 * notice. Per-operation state lives in fields and is cleared by EndOperation, which both button up
 * and hold release reach.
 */
namespace Infragistics.Prototypes.Documents.Views.Tasks {
    using DataObject = Infragistics.Models.Data.DataObject;
    using InputGesture = Infragistics.Designers.Input.InputGesture;
    using MouseGesture = Infragistics.Designers.Input.MouseGesture;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Infragistics.Designers.Input;
    using Infragistics.Designers.Services;
    using Infragistics.Designers.Tools;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Documents.Adorners;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Tasks;
    using Infragistics.Prototypes.Documents.Tools;
    using Infragistics.Prototypes.Documents.Views.Adorners;
    using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Documents.Views.Tools;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Flows;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.UX.Logging;

    public partial class MouseInputTask : BaseTask {
        #region Private fields

        private readonly ViewDesignerServices _services;

        private readonly InteractiveOperationHelper _interactiveOperationHelper;

        private readonly ViewsMainTool _mainTool;

        private readonly PropertyEditorAdornerPolicy _propertyEditorAdornerPolicy;

        private readonly ContainerDropNotificationPolicy _containerDropNotificationPolicy;

        private readonly ContainerAfterDropNotificationPolicy _containerAfterDropNotificationPolicy;

        /// <summary>
        /// Container whose DragOver has been called and which still awaits DragOut.
        /// TryAddToHoveredContainer drops into it on release.
        /// </summary>
        private IContainerManager _hoveredContainer;

        /// <summary>
        /// Selection change chosen on button down and run on button up, so that a press that turns
        /// into a drag does not change the selection first. It is null when nothing is to happen.
        /// </summary>
        private Action _onButtonUp;

        /// <summary>
        /// Shared control that is the nearest such ancestor of every moved element. It stays null
        /// when the elements are under none or under different ones.
        /// </summary>
        private SharedControl _sharedControlCommonParent;

        /// <summary>
        /// True when at least one moved element lies under a shared control. Combined with a null
        /// common parent, this blocks container hovering.
        /// </summary>
        private bool _sharedControlChildSelected;

        /// <summary>
        /// Cache for whether every operation element was added in the current key frame: null means
        /// not yet computed. EndOperation resets it.
        /// </summary>
        private bool? _allCreatedInCurrentScene;

        /// <summary>
        /// Container that directly holds all moved elements, or null when they have different
        /// parents. It is set only for move operations.
        /// </summary>
        private IContainer _commonParentContainer;

        private IContainerManager _commonParentContainerPeer;

        /// <summary>
        /// Model-view position of the last move, compared on release to skip a repeated hover pass
        /// at the same point.
        /// </summary>
        private Point _lastMovePosition;

        /// <summary>
        /// Host-relative press position, read later by the hit-test lambdas in
        /// HandleMouseButtonDown.
        /// </summary>
        private Point _lastMouseDownGesturePosition;

        #endregion Private fields

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(MouseInputTask));

        public MouseInputTask(ViewDesignerServices services, PropertyEditorAdornerPolicy propertyEditorAdornerPolicy,
            ContainerDropNotificationPolicy containerDropNotificationPolicy,
            ContainerAfterDropNotificationPolicy containerAfterDropNotificationPolicy) {

            _services = services;
            _interactiveOperationHelper = services.InteractiveOperationHelper;

            _propertyEditorAdornerPolicy = propertyEditorAdornerPolicy;
            _containerDropNotificationPolicy = containerDropNotificationPolicy;
            _containerAfterDropNotificationPolicy = containerAfterDropNotificationPolicy;

            // Every input except left button up is active from the start. Left button up is only
            // subscribed here; OnLeftButtonDown activates it and OnLeftButtonUp deactivates it, so
            // the up handler runs only after a press seen by this task.
            SubscribeAndActivate(BaseTask.LeftButtonDownInput, new EventHandler<ExecutedToolEventArgs>(OnLeftButtonDown));
            SubscribeAndActivate(BaseTask.PressHoldMoveInput, new EventHandler<ExecutedToolEventArgs>(OnPressHoldAndMove));
            SubscribeAndActivate(BaseTask.SpaceKeyUpInput, new EventHandler<ExecutedToolEventArgs>(OnSpaceKeyUp));
            SubscribeAndActivate(BaseTask.SpaceKeyDownInput, new EventHandler<ExecutedToolEventArgs>(OnSpaceKeyDown));
            SubscribeAndActivate(BaseTask.ControlSpaceKeyUpInput, new EventHandler<ExecutedToolEventArgs>(OnSpaceKeyUp));
            SubscribeAndActivate(BaseTask.ControlSpaceKeyDownInput, new EventHandler<ExecutedToolEventArgs>(OnSpaceKeyDown));
            SubscribeAndActivate(BaseTask.HoldMoveInput, new EventHandler<ExecutedToolEventArgs>(OnHoldAndMove));
            SubscribeAndActivate(BaseTask.ReleaseInput, new EventHandler<ExecutedToolEventArgs>(OnHoldRelease));
            Subscribe(BaseTask.LeftButtonUpInput, new EventHandler<ExecutedToolEventArgs>(OnLeftButtonUp));

            // The cast gives null when the main tool is not a ViewsMainTool, which is why the
            // Alt-creation checks test _mainTool for null.
            _mainTool = services.MainTool as ViewsMainTool;
        }

        #region Internal implementation

        internal IContainerManager HoveredContainer {
            get { return _hoveredContainer; }
        }

        /// <summary>
        /// Entry point for hovering under a single element. It uses the same move rules as the
        /// pointer-driven path, including the shared-control state of the current operation.
        /// </summary>
        public void ActivateContainersBelowWhileMoving(Point mousePosition, DataObject element) {
            if (!MustActivateHoveredElements(InteractiveOperation.Move))
                return;

            ActivateHoveredContainers(mousePosition, new HashSet<DataObject> {element});
        }

        /// <summary>
        /// Sets space mode before hovering, so ActivateHoveredContainers takes its DragOver branch
        /// instead of showing the drop notice. The notice is then hidden in case it was showing.
        /// </summary>
        public void ActivateContainerAddMode(Point modelPosition, HashSet<DataObject> items) {
            _services.SpaceKeyDownMode = true;
            ActivateHoveredContainers(modelPosition, items);
            DeactivateDropContainerNotice();
        }

        public void DeactivateContainerAddMode() {
            // Returns early when not in space mode, so repeated key-ups do nothing.
            if (!_services.SpaceKeyDownMode) return;

            _services.SpaceKeyDownMode = false;

            if (_hoveredContainer == null) return;

            _hoveredContainer.DragOut();
            _hoveredContainer = null;
        }

        #endregion Internal implementation

        #region Implementation

        /// <summary>
        /// Shows the drop notice on the hovered container's control only when that container is not
        /// the base container and lies under the root container's owner. Otherwise any notice is
        /// hidden. The notice is switched only when the control changes, so repeated moves over the
        /// same container keep it.
        /// </summary>
        private void TryActivateDropContainerNotice(IContainerManager hoveredContainer) {
            if (hoveredContainer.Container != _services.ContainerEditServices.BaseContainer.Container &&
                _services.GetRootContainer().Owner.IsAncestorOf(hoveredContainer.Container.Owner)) {
                if (((IDesignPeer) hoveredContainer).Control != _containerDropNotificationPolicy.Item) {
                    DeactivateDropContainerNotice();
                    _containerDropNotificationPolicy.ActivateOnItem(((IDesignPeer) hoveredContainer).Control);
                }
            }
            else {
                DeactivateDropContainerNotice();
            }
        }

        private void DeactivateDropContainerNotice() {
            _containerDropNotificationPolicy.DeactivateCurrentItem();
        }

        private static bool IsKeepCurrentSelection(InputGesture gesture) {
            // Any of Shift, Control or Apple counts, either alone or combined with other
            // modifiers.
            return (gesture.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control | ModifierKeys.Apple)) != 0;
        }

        private static bool IsResize(InteractiveOperation interactiveOperation) {
            switch (interactiveOperation) {
                case InteractiveOperation.ResizeBottom:
                case InteractiveOperation.ResizeLeft:
                case InteractiveOperation.ResizeRight:
                case InteractiveOperation.ResizeTopLeft:
                case InteractiveOperation.ResizeTopRight:
                case InteractiveOperation.ResizeTop:
                case InteractiveOperation.ResizeBottomLeft:
                case InteractiveOperation.ResizeBottomRight:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the parent container shared by all items, or null when two items differ or the
        /// sequence is empty. The foreach casts each item to Control.
        /// </summary>
        private static IContainer GetParentContainerWhenUnique(IEnumerable<DataObject> items) {
            IContainer result = null;

            foreach (Control c in items) {
                IContainer parentContainer = c.ParentContainer;
                if (result == null) {
                    result = parentContainer;
                } else if (parentContainer != result) {
                    result = null;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Walks the models at the position whose metadata blocks drops over containers, in the
        /// order GetModelsAt yields them. Reaching the target itself ends the search with false, so
        /// only models met before it count. Models that are moved elements or lie under one are
        /// ignored. A model inside the target blocks only if it is itself a container (an editable
        /// container, or a Container that is not a Group); any model outside the target blocks.
        /// </summary>
        private bool HasSomeOuterElementOnTopOrContainerInside(Control targetContainer, Point position,
            HashSet<DataObject> excludedElements) {

            foreach (var m in _services.ModelViewServices.GetModelsAt<ViewElement>(position, 
                m => _services.ControlDesignServices.GetMetadata(m).BlocksElementsDroppedOverContainers)) {

                if (m == targetContainer) {
                    // Do not check targetContainer and its content.
                    return false;
                }

                var isInOperationElements = (_services.TreeHelper.Ancestors(m).Any(excludedElements.Contains) ||
                                                   excludedElements.Contains(m));

                if (isInOperationElements) continue;

                if (_services.TreeHelper.IsAncestor(targetContainer, m)) {
                    // It is inside the container, but it might not be a valid element.
                    if (m is IEditableContainer || m is Container && !(m is Group)) {
                        // Container into Container.
                        return true;
                    }
                    // A plain child of the target does not block the drop.
                    continue;
                }

                // Element outside and on top.
                return true;
            }

            return false;
        }

        private void OnLeftButtonDown(object sender, ExecutedToolEventArgs e) {
            // Activation after handling lets the matching button up run _onButtonUp and
            // EndOperation.
            HandleMouseButtonDown(e, isRightClick: false);
            Activate(LeftButtonUpInput);
        }

        private void HandleMouseButtonDown(ExecutedToolEventArgs e, bool isRightClick) {
            // Clears any deferred action left from an earlier press that never got its button up.
            ResetIntermediateState();

            var inputEventInfo = (GestureData) e.Parameter;
            var mouseGesture = (MouseGesture) inputEventInfo.InputGesture;
            _lastMouseDownGesturePosition = mouseGesture.MouseHostPosition;

            // Alt with a left click goes to the interactive creation task when it accepts the
            // point. In that case no selection action is queued.
            if (!isRightClick && mouseGesture.Modifiers == ModifierKeys.Alt && _mainTool != null &&
                _mainTool.FocusInteractiveCreationTask(mouseGesture.MousePosition)) {
                return;
            }

            // Both lookups are lambdas, so the canvas is hit-tested only when no adorner model
            // answers first.
            Func<DataObject> GetHitAnyModel = () => _services.GetHitModel(_lastMouseDownGesturePosition, o => true);
            Func<DataObject> GetHitSelectableModel = () => ((DesignerServices) _services).GetHitModel(_lastMouseDownGesturePosition, 
                o => _services.IsSelectable(o)) as ViewElement;

            // Order of lookup: first a model from an adorner hittable on button down, then a
            // selectable view element in space mode, or else any model.
            var hitModel = GetHitAdornerModel(mouseGesture, adorner => adorner.HittableOnButtonDown)
                ?? (_services.SpaceKeyDownMode ? GetHitSelectableModel() : GetHitAnyModel() );
            bool keepSelection = IsKeepCurrentSelection(mouseGesture);
            var multiActionAdorner = inputEventInfo.GetHitAdorner<IMultiActionAdorner<InteractiveOperation>>();

            // With nothing hit, a plain click queues deselect-all. With a keep-selection modifier,
            // nothing is queued.
            if (hitModel == null && multiActionAdorner == null) {
                // Click on the background.
                if (!keepSelection) {
                    // Deselect.
                    _onButtonUp = () => _services.SelectionServices.UnselectAll();
                }
            } else {
                // A hit on a part of a multi-action adorner yields a result, and then no selection
                // action is queued, leaving the press to that part's drag operation.
                var result = multiActionAdorner != null
                                 ? multiActionAdorner.HitTest(mouseGesture.MouseHostPosition)
                                 : null;
                if (result == null) {
                    // Clicking the only selected model again opens its property editor instead of
                    // reselecting it.
                    if (_services.SelectionServices.Selection.Count == 1 &&
                        _services.SelectionServices.Selection.Single() == hitModel) {
                        // Clicked on edit mode for editable containers.
                        _onButtonUp = () => _propertyEditorAdornerPolicy.DisplayOnSelection();
                    } else if (keepSelection) {
                        // With a modifier, UpdateSelection toggles the model: it adds the model
                        // when unselected and removes it when selected.
                        _onButtonUp = () => UpdateSelection(hitModel, true);
                    } else {
                        _onButtonUp = () => _services.SelectionServices.SelectOnly(hitModel);
                    }
                }
            }
        }

        private DataObject GetHitAdornerModel(MouseGesture gesture, Func<IHittableAdorner, bool> condition = null) {
            // Adorner hit-testing uses coordinates relative to the application's root visual, not
            // the host position stored above.
            return _services.GetHitAdornerModel(gesture.GetPosition(Application.Current.RootVisual), condition);
        }

        private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e) {
            if (_onButtonUp != null) {
                // The action chosen on button down runs before EndOperation clears it.
                _onButtonUp();
            }

            EndOperation();
            Deactivate(LeftButtonUpInput);
        }

        private void OnSpaceKeyDown(object sender, ExecutedToolEventArgs e) {
            // Key repeat sends further key-downs; this guard keeps them from re-entering add mode.
            if (_services.SpaceKeyDownMode) return;

            _services.SpaceKeyDownMode = true;
            // Space pressed before a drag only sets the mode. OnPressHoldAndMove and the later
            // moves pick it up.
            if (!_interactiveOperationHelper.MouseMoveOperationHelper.InProgress) return;

            ActivateContainerAddMode(_interactiveOperationHelper.CurrentMousePosition,
                _interactiveOperationHelper.OperationElements);
        }

        private void OnSpaceKeyUp(object sender, ExecutedToolEventArgs e) {
            DeactivateContainerAddMode();
        }

        /// <summary>
        /// A model can be dragged when it is either selected or selectable, and when its metadata,
        /// looked up on ancestor types too, does not mark it immovable. Missing metadata counts as
        /// movable.
        /// </summary>
        private bool CanBeMoved(DataObject obj) {
            var metadata = obj.GetDataType().GetMetadata<ControlDesignMetadata>(checkOnAncestorsTypes: true);
            return (_services.SelectionServices.IsSelected(obj) ||
                   _services.IsSelectable(obj)) &&
                   (metadata == null || metadata.IsMovable);
        }

        /// <summary>
        /// A drag from a part of a selection adorner begins that part's operation on the selection (a
        /// move, or the resize of the pressed handle); one from a movable control begins its move,
        /// selecting it first when it is not selected. Each is a named operation, one undo step,
        /// carried on by OnHoldAndMove and OnHoldRelease. A drag from empty canvas draws the selection
        /// box instead; one after an Alt press is left to the interactive creation task.
        /// </summary>
        private void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e) {
            // A drag that follows an Alt click taken by the creation task belongs to that task.
            if (_mainTool != null && _mainTool.IsFocusedOnInteractiveCreationTask)
                return;

            var inputEventInfo = (GestureData) e.Parameter;
            var gesture = (PressHoldMoveGesture) inputEventInfo.InputGesture;
            var multiActionAdorner = inputEventInfo.GetHitAdorner<IMultiActionAdorner<InteractiveOperation>>();
            // The adorner is hit-tested at the drag's starting point, not at the current pointer,
            // so a fast drag still starts on the handle that was pressed.
            var hitInfo = multiActionAdorner != null ? multiActionAdorner.HitTest(gesture.OriginalPositionRootVisual) : null;
            var operation = hitInfo != null ? hitInfo.Action : InteractiveOperation.None;

            if (operation == InteractiveOperation.None) {
                var hitModel = _services.GetHitAdornerModel(gesture.OriginalPositionRootVisual, adorner => adorner.HittableOnHoldAndMove)
                    ?? _services.GetHitModel(gesture.OriginalPositionRootVisual,
                        o => _services.SelectionServices.IsSelected(o) || _services.IsSelectable(o));
                if (hitModel == null) {
                    // Marking the gesture handled after starting the selection tool keeps other
                    // handlers from also treating this drag.
                    _services.ToolServices.ActivateTool(new MouseSelectionTool(gesture.OriginalPosition,
                        gesture.OriginalPositionRootVisual, IsKeepCurrentSelection(gesture)));
                    inputEventInfo.Handled = true;
                    return;
                }

                if (!CanBeMoved(hitModel))
                    return;

                // A movable but unselected model is selected first, so the operation below, which
                // works on the selection, includes it.
                if (!_services.SelectionServices.IsSelected(hitModel))
                    UpdateSelection(hitModel, IsKeepCurrentSelection(gesture));
                operation = InteractiveOperation.Move;
            }

            // Only top-level selected controls are moved, so a selected child of a selected parent
            // is not moved twice. An empty result, for example a selection with no Control, starts
            // no operation.
            var topLevel = _services.TreeHelper.GetTopLevelElements(_services.SelectionServices.Selection.OfType<Control>()).ToList();
            if (topLevel.Count == 0)
                return;

            var elements = new HashSet<DataObject>(topLevel);
            // Union with Rect.Empty gives the other rectangle, so bounds ends as the box around
            // all top-level elements.
            var bounds = Rect.Empty;
            foreach (var element in topLevel)
                bounds.Union(_services.Tree.GetBounds(element));

            // The start point is converted into model-view canvas coordinates, the same space
            // OnHoldAndMove passes to Move.
            _interactiveOperationHelper.BeginOperation("Move", elements, true, bounds,
                _services.LayerServices.InputToModelViewCanvasTransformation.Transform(gesture.OriginalPosition), operation);

            // Only a move looks for the container to drop into.
            if (!IsResize(_interactiveOperationHelper.Operation)) {
                // Both overloads set the shared-control fields that MustActivateHoveredElements
                // and IsValidContainer read during the move.
                if (topLevel.Count == 1)
                    CheckSharedControlSelection(topLevel[0]);
                else
                    CheckSharedControlSelection(topLevel);

                // A move keeps a record of where the elements came from. The common parent and its
                // container peer decide whether dropping back there is allowed and where clipped
                // elements go on release.
                _commonParentContainer = GetParentContainerWhenUnique(elements);
                _commonParentContainerPeer = _commonParentContainer == null ? null
                    : _services.ControlDesignServices.GetDesignPeer<IContainerManager>(_commonParentContainer.Control);
            }

            // The first move is applied at once, so the elements follow the pointer from this
            // gesture on.
            OnHoldAndMove(sender, e);
        }

        private void OnHoldAndMove(object sender, ExecutedToolEventArgs e) {
            // A move in which any element is immovable is ignored entirely. Resizes skip this
            // check.
            if (!_interactiveOperationHelper.HasElements ||
                (_interactiveOperationHelper.Operation == InteractiveOperation.Move && 
                !_interactiveOperationHelper.OperationElements.All(IsMovable)))
                return;

            var inputEventInfo = (GestureData)e.Parameter;
            var mouseGesture = (MouseGesture)inputEventInfo.InputGesture;
            // Pointer positions are converted into model-view canvas coordinates before moving, so
            // Move, hovering and _lastMovePosition all share one coordinate space.
            var modelViewMousePosition = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);

            _interactiveOperationHelper.Move(modelViewMousePosition);

            // Containers are hovered only during a move that MustActivateHoveredElements allows;
            // resizes never look for a drop target.
            if (MustActivateHoveredElements()) {
                ActivateHoveredContainers(modelViewMousePosition);
            }

            _lastMovePosition = modelViewMousePosition;

            inputEventInfo.Handled = true;
        }

        private bool IsMovable(DataObject operationElement) {
            var metadata = operationElement.GetDataType().GetMetadata<ControlDesignMetadata>(checkOnAncestorsTypes: true);
            return metadata == null || metadata.IsMovable;
        }

        private bool MustActivateHoveredElements() {
            return MustActivateHoveredElements(_interactiveOperationHelper.Operation);
        }

        /// <summary>
        /// Allowed only for moves. A mixed selection, with some elements under a shared control but
        /// no single shared control common to all, blocks hovering; so does any element whose
        /// metadata marks it immovable.
        /// </summary>
        private bool MustActivateHoveredElements(InteractiveOperation operationType) {
            if (operationType == InteractiveOperation.Move) {
                var hasAnyNotSelected = _sharedControlChildSelected && _sharedControlCommonParent == null;
                if (hasAnyNotSelected) {
                    return false;
                }

                var hasAnyNotMovable = _interactiveOperationHelper.OperationElements
                    .Select(oe => oe.GetDataType().GetMetadata<ControlDesignMetadata>(checkOnAncestorsTypes: true))
                    .Any(metadata => metadata != null && !metadata.IsMovable);
                return !hasAnyNotMovable;
            }

            return false;
        }

        private void OnHoldRelease(object sender, ExecutedToolEventArgs e) {
            if (MustActivateHoveredElements()) {
                var inputEventInfo = (GestureData)e.Parameter;
                var mouseGesture = (MouseGesture)inputEventInfo.InputGesture;
                var modelViewMousePosition = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);

                // The hover is refreshed only if the pointer moved after the last move event, so
                // the drop uses the container under the release point.
                if (_lastMovePosition != modelViewMousePosition) {
                    ActivateHoveredContainers(modelViewMousePosition);
                }

                var selectableContainers = _services.TreeServices.GetTargetContainersAt(modelViewMousePosition,
                    _services.LayerManager.ActiveContent, _interactiveOperationHelper.OperationElements).ToList();

                // Composite controls bring their parts along, and Distinct removes parts that were
                // already selected. For example, a selection of a composite and one of its parts
                // gives each control once.
                var elementsToMove = _interactiveOperationHelper.OperationElements.OfType<Control>().ToList();
                var compositeControls = elementsToMove.OfType<ICompositeControlPart>().ToList();

                foreach (var compositeControl in compositeControls) {
                    elementsToMove.AddRange(compositeControl.CompositeParts);
                }

                elementsToMove = elementsToMove.Distinct().ToList();

                // When the hovered container takes nothing, the fallback below runs only if there
                // is no common parent, or if the common parent allows drag-out on click-drag, is
                // not a target under the pointer, and is not the annotations layer.
                if (!TryAddToHoveredContainer(_commonParentContainer, elementsToMove, modelViewMousePosition)) {
                    if (_commonParentContainerPeer == null || (_commonParentContainerPeer.DragOutEnabledOnClickDrag &&
                        !selectableContainers.Any(tc => tc == ((IDesignPeer) _commonParentContainerPeer).Control) &&
                        ((IDesignPeer) _commonParentContainerPeer).Control != _services.LayerManager.AnnotationsLayer)) {
                        var targetContainer = GetTargetContainer(selectableContainers.FirstOrDefault());
                        if (targetContainer != null) {
                            // Clipped elements are moved into the target container.
                            foreach (Control element in elementsToMove) {
                                var nodeElement = _services.Tree.Find(element);
                                if (nodeElement != null && _services.TreeServices.IsBeingClipped(nodeElement)) {
                                    var copyCreated = _services.SceneEditorServices.ViewEditor.MoveToContainter(new[] { element },
                                        targetContainer, targetContainer.Count);
                                    _services.SelectionServices.Select(copyCreated);
                                }
                            }
                        }
                    }
                }
            }

            // Leaves space mode and drags out any hovered container before the operation is ended.
            OnSpaceKeyUp(sender, e);
            EndOperation();
        }

        /// <summary>
        /// Chooses the fallback container in a fixed order: the current edit container when there
        /// is no common parent; the common parent itself when it holds or is the current edit
        /// container; the editable content of the shared-control ancestor; then the candidate under
        /// the pointer; otherwise null.
        /// </summary>
        private IContainer GetTargetContainer(IContainer targetContainer) {
            var sharedPartAncestor = SharedPartContentAncestor();

            if (_commonParentContainerPeer == null) {
                return _services.ContainerEditServices.CurrentContainer;
            }

            if (_services.TreeHelper.IsAncestorOrSelf(_commonParentContainerPeer.Container.Control,
                _services.ContainerEditServices.CurrentContainer.Control)) {
                return ((IDesignPeer)_commonParentContainerPeer).Control as IContainer;
            }

            if (sharedPartAncestor != null) {
                return sharedPartAncestor.EditableContent;
            }

            if (targetContainer != null) {
                return targetContainer;
            }

            return null;
        }

        private IEditableContainer SharedPartContentAncestor() {
            if (_sharedControlCommonParent == null)
                return null;

            // The shared control's instance is preferred when it is editable; otherwise the shared
            // control itself is used if it is one.
            return _sharedControlCommonParent.Instance as IEditableContainer ??
                   _sharedControlCommonParent as IEditableContainer;
        }

        /// <summary>
        /// For one element, the nearest shared-control ancestor is the common parent, so the flag
        /// is true exactly when one exists and hovering is never blocked by this state.
        /// </summary>
        private void CheckSharedControlSelection(ViewElement element) {
            _sharedControlCommonParent = _services.TreeHelper.FirstAncestor<SharedControl>(element);
            _sharedControlChildSelected = _sharedControlCommonParent != null;
        }

        /// <summary>
        /// Counts elements that agree with the first shared-control ancestor found and those that
        /// do not. For example, with A and B under S1, the common parent is S1 and the flag is
        /// true. With A under S1 and C under none, in either order, one count lands outside, so the
        /// parent is cleared while the flag stays true, which blocks hovering. With no element
        /// under a shared control, the flag is false and the parent null.
        /// </summary>
        private void CheckSharedControlSelection(IEnumerable<ViewElement> topLevel) {
            // Search for "shared control" parent.
            _sharedControlChildSelected = false;
            _sharedControlCommonParent = null;
            var countHasCommonParent = 0;
            var countOutsideCommonParent = 0;
            foreach (var element in topLevel) {
                var sharedControl = _services.TreeHelper.FirstAncestor<SharedControl>(element);
                if (sharedControl != _sharedControlCommonParent) {
                    if (_sharedControlCommonParent == null) {
                        _sharedControlCommonParent = sharedControl;
                        countHasCommonParent++;
                    }
                    else {
                        countOutsideCommonParent++;
                    }
                }
                else if (sharedControl == null) {
                    countOutsideCommonParent++;
                }
                else {
                    countHasCommonParent++;
                }
            }

            _sharedControlChildSelected = countHasCommonParent > 0;
            if (countOutsideCommonParent > 0) {
                _sharedControlCommonParent = null;
            }
        }

        private void ActivateHoveredContainers(Point mousePosition) {
            if (!_interactiveOperationHelper.HasElements)
                return;

            var elements = _interactiveOperationHelper.OperationElements;
            ActivateHoveredContainers(mousePosition, elements);
        }

        /// <summary>
        /// Checks use the point transformed into root-visual coordinates, while DragOver and
        /// DraggingOver receive the original model-view point.
        /// </summary>
        private void ActivateHoveredContainers(Point mousePosition, HashSet<DataObject> items) {
            var transformation = _services.LayerServices.ModelViewToElementTransformation(Application.Current.RootVisual);
            var modelPosition = transformation.Transform(mousePosition);

            IContainerManager hoveredContainer = null;

            // Among the targets under the pointer that are valid and accept the items, the last
            // one enumerated wins.
            foreach (var tc in _services.TreeServices.GetTargetContainersAt(mousePosition,
                    _services.LayerManager.ActiveContent, items)) {
                if (IsValidContainer(tc, modelPosition)) {
                    var dropContainer = _services.ControlDesignServices.GetDesignPeer<IContainerManager>(tc.Control);
                    if (dropContainer != null && dropContainer.CanDrop(items)) {
                        hoveredContainer = dropContainer;
                    }
                }
            }

            // With no valid target, the shared control's instance or else the root container is
            // tried, and then passes the same checks below.
            if (hoveredContainer == null) {
                if (_sharedControlCommonParent != null) {
                    hoveredContainer = _services.ControlDesignServices
                        .GetDesignPeer<IContainerManager>(_sharedControlCommonParent.Instance);
                }
                else {
                    hoveredContainer = _services.ControlDesignServices
                        .GetDesignPeer<IContainerManager>(_services.GetRootContainer().Control);
                }
            }

            // Snapping starts on and stays on when no container is found; otherwise the
            // container's setting decides further down.
            _interactiveOperationHelper.EnableSnapping = true;
            var sameCommonParent = _commonParentContainerPeer != null && hoveredContainer == _commonParentContainerPeer;
            if (hoveredContainer != null) {
                // A container is dropped from consideration when it fails validation, or when it
                // is the elements' own parent or the current edit container and does not allow
                // dragging of its immediate children.
                if (!IsValidContainer(hoveredContainer.Container, modelPosition)) {
                    hoveredContainer = null;
                }
                else if (sameCommonParent && !hoveredContainer.DragEnabledForImmediateChildren) {
                    hoveredContainer = null;
                }
                else if (hoveredContainer.Container == _services.ContainerEditServices.CurrentContainer &&
                    !hoveredContainer.DragEnabledForImmediateChildren) {

                    hoveredContainer = null;
                }
            }

            // Outside space mode, a container other than a drag-enabled common parent only gets
            // the drop notice and receives no DragOver; the else branch does the real drag-over.
            if (hoveredContainer != null && !_services.SpaceKeyDownMode && 
                (!sameCommonParent || !hoveredContainer.DragEnabledForImmediateChildren)) {
                TryActivateDropContainerNotice(hoveredContainer);
            }
            else {
                DeactivateDropContainerNotice();            

                // When the container changes, the old one gets DragOut before the new one gets
                // DragOver; an unchanged container only gets DraggingOver on each call.
                if (hoveredContainer != _hoveredContainer) {
                    if (_hoveredContainer != null) {
                        _hoveredContainer.DragOut();
                        _hoveredContainer = null;
                    }

                    _hoveredContainer = hoveredContainer;

                    if (_hoveredContainer != null) {
                        _hoveredContainer.DragOver(items, mousePosition);
                    }
                }

                if (_hoveredContainer != null) {
                    _hoveredContainer.DraggingOver(mousePosition);
                }
            }

            if (hoveredContainer != null) {
                // Snapping is turned off when any item's parent has a fluid Bootstrap layout.
                _interactiveOperationHelper.EnableSnapping = hoveredContainer.EnableSnapping &&
                    !items.Any(it => BootstrapContainer.ParentHasFluidLayout(it));
            }
        }

        /// <summary>
        /// Returns true at once for the elements' own parent when it does not allow immediate-child
        /// drag, leaving ActivateHoveredContainers to reject that case. Otherwise the container
        /// must be inside the current edit container, must not be a moved element or lie under one,
        /// must not cross into another shared control unless every moved element was added in the
        /// current key frame, and, when there is a common shared control, must lie under it.
        /// </summary>
        private bool IsValidContainer(IContainer newContainer, Point mousePosition) {
            if (HasSomeOuterElementOnTopOrContainerInside(newContainer.Owner, mousePosition,
                _interactiveOperationHelper.OperationElements)) {
                return false;
            }

            if (_commonParentContainerPeer != null &&
                _commonParentContainerPeer.Container == newContainer &&
                !_commonParentContainerPeer.DragEnabledForImmediateChildren) {

                return true;
            }

            // Let's try not to add elements outside current container
            if (!_services.TreeHelper.IsAncestorOrSelf(_services.ContainerEditServices.CurrentContainer.Control, newContainer.Owner)) {
                return false;
            }

            // Prefix puts the container's owner first, so the owner and each of its ancestors are
            // checked against the operation elements.
            foreach (var ancestor in _services.TreeHelper.Ancestors(newContainer.Owner).Prefix(newContainer.Owner)) {
                if (_interactiveOperationHelper.HasElement(ancestor)) return false;

                if (ancestor is SharedControl &&
                        (_sharedControlCommonParent == null || !_services.TreeHelper.IsAncestorOrSelf(ancestor, _sharedControlCommonParent))) {
                    // Is outside the shared control
                    if (_allCreatedInCurrentScene == null) {
                        // Computed once per operation and cached, since this runs for every
                        // candidate on every move.
                        _allCreatedInCurrentScene = _interactiveOperationHelper.OperationElements
                            .All(e => _services.SceneEditorServices.WasAddedInCurrentKeyFrame(e));
                    }

                    if (_allCreatedInCurrentScene != true)
                        return false;
                }
            }

            if (_sharedControlCommonParent != null && !_services.TreeHelper.IsAncestor(_sharedControlCommonParent, newContainer.Owner))
                return false;

            return true;
        }

        /// <summary>
        /// Returns false when nothing is hovered or the tree refuses the move. After a drop, the
        /// dropped elements are selected. The after-drop notice is shown unless the target is the
        /// active layer or the elements' own parent. The result is true only when at least one
        /// element was dropped.
        /// </summary>
        private bool TryAddToHoveredContainer(IContainer commonParentContainer, List<Control> elementsToMove, Point modelViewMousePosition) {
            if (_hoveredContainer == null)
                return false;

            if (!_services.TreeServices.CanMoveObjectToContainer(elementsToMove, ((IDesignPeer) _hoveredContainer).Control as Control))
                return false;

            var elements = _hoveredContainer.Drop(elementsToMove, modelViewMousePosition).ToList();

            _services.SelectionServices.Select(elements);

            if (((IDesignPeer) _hoveredContainer).Control != _services.LayerManager.ActiveLayer &&
                (commonParentContainer == null || _hoveredContainer.Container != commonParentContainer)) {
                _containerAfterDropNotificationPolicy.ActivateOnItem(((IDesignPeer) _hoveredContainer).Control);
            }

            return elements.Count > 0;
        }

        /// <summary>
        /// Returns false only when a modifier click removed an already selected model. Clicking a
        /// selected model without a modifier leaves the selection unchanged and returns true.
        /// </summary>
        private bool UpdateSelection(DataObject model, bool extendSelection) {
            var isSelectedModel = _services.SelectionServices.Selection.Contains(model);
            if (!isSelectedModel) {
                if (!extendSelection) {
                    _services.SelectionServices.UnselectAll();
                    _services.SelectionServices.Select(model);
                } else {
                    _services.SelectionServices.Select(model);
                }
            } else if (extendSelection) {
                _services.SelectionServices.Unselect(model);
                return false;
            }
            return true;
        }

        private void ResetIntermediateState() {
            _onButtonUp = null;
        }

        /// <summary>
        /// Clears every per-operation field so the next gesture starts fresh. The helper is ended
        /// only if it is still in progress, because both button up and hold release can reach this.
        /// </summary>
        private void EndOperation() {
            if (_hoveredContainer != null) {
                _hoveredContainer.DragOut();
                _hoveredContainer = null;
            }
            
            DeactivateDropContainerNotice();

            _commonParentContainer = null;
            _commonParentContainerPeer = null;

            _sharedControlCommonParent = null;
            _allCreatedInCurrentScene = null;
            _sharedControlChildSelected = false;

            ResetIntermediateState();

            if (_interactiveOperationHelper.InProgress) {
                _interactiveOperationHelper.EndOperation();
            }
        }

        #endregion Implementation
    }
}
