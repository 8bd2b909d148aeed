/*
 * Moves and resizes selected model items on the flow canvas, handles double-clicks on step
 * thumbnails, and drags a connector's middle point. A press-hold-move goes to OnStartAction, which
 * picks the items to drag from the selection and any hit adorner. BeginOperation then narrows the
 * main tool to this task, starts the service-held interactive operation helper and activates the
 * hold-move and release inputs. OnDragAction feeds canvas positions to the helper, and OnEndAction
 * undoes all of this. Dragging a connector's middle point is a separate mode:
 * ActivateConnectorCenterDragMode must be called first, mouse moves then drive a transactional
 * helper, and a left-button press or Enter ends it.
 */
using System.ComponentModel;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Flows.Tools;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Designers.Services;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Flows.Adorners;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Tools;
using Infragistics.Prototypes.Model.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Point=System.Windows.Point;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    /// <summary>
    /// Represents a task that can move and resize model items
    /// </summary>
    /// <QualityBand>Preview</QualityBand>
    /// <exclude/>
    public class MoveResizeTask : BaseTask
    {
        #region Private Fields

        /// <summary>
        /// Provides access to the underlining <see cref="DesignerServices"/>.
        /// </summary>
        private readonly DesignerServices _services;

        /// <summary>
        /// The operation helper
        /// </summary>
        private readonly InteractiveOperationHelper _operationHelper;

        private Tool _activeTool;

        /// <summary>
        /// Created on the first qualifying mouse move of a connector middle-point drag and cleared
        /// when the drag ends; while it is null, no connector drag has started moving.
        /// </summary>
        private TransactionalMouseMoveOperationHelper _mouseMoveOperationHelper;
        /// <summary>
        /// The connector in middle-point drag mode, set by ActivateConnectorCenterDragMode and
        /// cleared by EndDragBehavior, which ignores its inputs while this is null.
        /// </summary>
        private Connector _connector;

        /// <summary>
        /// Pointer position minus the connector's middle point at drag start, each truncated to
        /// int; OnDragEndPoint adds the current mouse delta to these to get MiddleX and MiddleY.
        /// </summary>
        private int _connectorInitialX;
        private int _connectorInitialY;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveResizeTask"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        public MoveResizeTask(DesignerServices services)
        {
            _services = services;

            // The helper is taken from the services rather than created here, so BeginOperation,
            // Move and EndOperation act on that service-held instance.
            _operationHelper = _services.InteractiveOperationHelper;

            // a plain select action
            SubscribeAndActivate(PressHoldMoveInput, OnStartAction);
            SubscribeAndActivate(DoubleClickInput, OnDoubleClick);
            // These handlers are only subscribed here: BeginOperation activates HoldMoveInput and
            // ReleaseInput, and ActivateConnectorCenterDragMode activates MoveInput,
            // LeftButtonDownInput and EnterKeyDownInput.
            Subscribe(HoldMoveInput, OnDragAction);
            Subscribe(ReleaseInput, OnEndAction);
            Subscribe(MoveInput, OnMouseMove);
            Subscribe(LeftButtonDownInput, EndDragBehavior);
            Subscribe(EnterKeyDownInput, EndDragBehavior);
        }

        #endregion

        protected DesignerServices Services
        {
            get { return _services; }
        }

        #region Private Properties

        /// <summary>
        /// Determines if more than one item is selected
        /// </summary>
        private bool IsMultipleSelection
        {
            get { return _services.SelectionServices.Selection.Count > 1; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Enters connector middle-point drag mode. It records the connector, makes this task the
        /// active tool's focused task and activates the mouse-move, left-button and Enter inputs.
        /// The drag itself begins on the next mouse move in which both connector ends are set, and
        /// EndDragBehavior reverses every step.
        /// </summary>
        public void ActivateConnectorCenterDragMode(Connector connector)
        {
            _connector = connector;

            
            _services.ToolServices.ActiveTool.SetFocusedTask(this);

            Activate(MoveInput);
            Activate(LeftButtonDownInput);
            Activate(EnterKeyDownInput);


        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Overridable hook called by a double-click on a step thumbnail; the default
        /// implementation casts the services to FlowDesignerServices.
        /// </summary>
        protected virtual void ActivateStep(Step step)
        {
            ((FlowDesignerServices)_services).ActivateStep(step);
        }

        /// <summary>
        /// True when Ctrl, Shift or Alt is held; a press on empty space with any of these starts a
        /// selection tool that keeps the current selection instead of a move.
        /// </summary>
        private static bool IsKeepCurrentSelection(InputGesture gesture)
        {
            return ((gesture.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt)) != ModifierKeys.None);
        }

        /// <summary>
        /// A null hit result, or one whose action is None, means the press offers no operation, so
        /// OnStartAction stops.
        /// </summary>
        private static bool IsNoOperation(AdornerHitInfo<InteractiveOperation> adornerHitInfo)
        {
            return adornerHitInfo == null || adornerHitInfo.Action == InteractiveOperation.None;
        } 

        #region Event Handlers


        /// <summary>
        /// Acts only when a step is double-clicked over its thumbnail. A step with state is
        /// activated unless its visual is in a broken-link state, a step with an image gets a new
        /// view with true, and any other step gets a new view with false. Each of these three
        /// branches marks the gesture handled.
        /// </summary>
        private void OnDoubleClick(object sender, ExecutedToolEventArgs e)
        {
            var data = (GestureData) e.Parameter;
            var step = data.ModelItem as Step;
            if (step != null)
            {
                var gesture = (MouseGesture) data.InputGesture;
                var hostPosition = gesture.MouseHostPosition;

                // Hit-tests at the host position for FlowStep visuals and takes the first one.
                var visuals = _services.GetVisualsAt(gesture.MouseHostPosition).OfType<Infragistics.Prototypes.Documents.Flows.Controls.FlowStep>();
                var flowStep = visuals.First();
                if (flowStep != null)
                {
                    if (flowStep.IsHostPositionOverThumbnail(hostPosition))
                    {
                        if (step.HasState)
                        {
                            if (!flowStep.IsInBrokenLinkState())
                            {
                                ActivateStep(step);
                            }

                            // Marked handled even when a broken link blocks activation, so the
                            // double-click goes no further.
                            data.Handled = true;
                            
                        }
                        else if (step.HasImage)
                        {
                            ((FlowDesignerServices)_services).AddNewView(step, true);
                        
                            data.Handled = true;
                        }
                        else
                        {
                            //If no state or image than just add a new view to the step
                            ((FlowDesignerServices)_services).AddNewView(step, false);

                            data.Handled = true;
                        }



                    }
                }

            }
        }

        /// <summary>
        /// Tears down a move or resize: it restores all main-tool tasks, deactivates the hold-move
        /// and release inputs, ends the helper's operation and unhooks the two service events.
        /// OnStartAction and both event handlers call it with null sender and args, so the gesture
        /// is marked handled only on a real release.
        /// </summary>
        private void OnEndAction(object sender, ExecutedToolEventArgs e)
        {
           
            if (_activeTool != null)
            {
                _activeTool.CleanFocusedTask();
                _activeTool = null;
            }

            _services.MainTool.ActivateAllTasks();
            Deactivate(HoldMoveInput);
            Deactivate(ReleaseInput);

            _operationHelper.EndOperation();

            // Removing a handler that was never added is a no-op in C#, so these lines also run
            // without error when no operation was started.
            _services.ShouldCloseOpenedTransaction -= ServicesOnShouldCloseOpenedTransaction;
            _services.UndoRedoServices.BeforeStart -= UndoRedoServicesOnBeforeStart;

            if (sender != null)
            {
                var data = (GestureData)e.Parameter;
                data.Handled = true;
            }
        }

        /// <summary>
        /// Converts the pointer from input coordinates to model-view canvas coordinates and passes
        /// it to the helper, which applies the move or resize action chosen in BeginOperation.
        /// </summary>
        private void OnDragAction(object sender, ExecutedToolEventArgs e)
        {
            var data = (GestureData)e.Parameter;
            var gesture = (MouseGesture)data.InputGesture;

            var matrix = _services.LayerServices.InputToModelViewCanvasTransformation;
            var destination = matrix.Transform(gesture.MousePosition);

            _operationHelper.Move(destination);

            data.Handled = true;
        }

        /// <summary>
        /// Ends connector middle-point drag mode on a left-button press or Enter. If a drag has
        /// begun, the connector becomes the only selection and the transactional helper ends with
        /// false. Whenever a connector is set, focus is cleared, the offsets are reset and the
        /// three mode inputs are deactivated.
        /// </summary>
        private void EndDragBehavior(object sender, ExecutedToolEventArgs args)
        {
            var gestureData = (GestureData) args.Parameter;
            
            // Outside connector drag mode the input is left unhandled.
            if(_connector == null)
                return;


                if(_mouseMoveOperationHelper != null)
                {
                    _services.SelectionServices.SelectOnly(_connector);
                    _mouseMoveOperationHelper.EndOperation(false);
                    _mouseMoveOperationHelper = null;

                    gestureData.Handled = true;
                }



            
            // Clears the focus set by ActivateConnectorCenterDragMode, through the tool carried by
            // the gesture.
            gestureData.ActiveTool.CleanFocusedTask();
            _connector = null;

            _connectorInitialY = 0;
            _connectorInitialX = 0;

            Deactivate(MoveInput);
            Deactivate(LeftButtonDownInput);
            Deactivate(EnterKeyDownInput);

        }



        /// <summary>
        /// In connector drag mode with both connector ends present, the first move starts the
        /// transactional drag at the pointer's canvas position and later moves update it; all other
        /// moves are ignored.
        /// </summary>
        private void OnMouseMove(object sender, ExecutedToolEventArgs args)
        {
            var data = (GestureData)args.Parameter;
            var gesture = (MouseGesture)data.InputGesture;

            var matrix = _services.LayerServices.InputToModelViewCanvasTransformation;
            var currentDestination = matrix.Transform(gesture.MousePosition);

            if (_connector != null && _connector.Source != null && _connector.Target != null)
            {
                if(_mouseMoveOperationHelper == null)
                {
                    StartDragOnMoveOperation(_connector, currentDestination);
                }
                else
                {
                    _mouseMoveOperationHelper.Move(currentDestination);
                }
                
            }

           
        }

        /// <summary>
        /// Starts a move or resize from a press-hold-move, or hands the gesture to a selection
        /// tool; which items move depends on the hit adorner and the selection, as the steps below
        /// trace.
        /// </summary>
        private void OnStartAction(object sender, ExecutedToolEventArgs e)
        {
            // Closes any operation still open, so a new one never stacks on an old one; the null
            // arguments leave the gesture unhandled at this point.
            OnEndAction(null, null);

            var data = (GestureData)e.Parameter;
            var gesture = (PressHoldMoveGesture)data.InputGesture;
            var hitAdorner = data.GetHitAdorner<IMultiActionAdorner<InteractiveOperation>>();
            var matrix = _services.LayerServices.InputToModelViewCanvasTransformation;

            
            // The press point becomes the operation's origin and the current pointer becomes its
            // first move, both in canvas coordinates.
            var source = matrix.Transform(gesture.OriginalPosition);
            var destination = matrix.Transform(gesture.MousePosition);

            HashSet<DataObject> draggedItems = null;

            // With a modifier held and no adorner under the press, a MouseSelectionTool takes over
            // using the raw input positions.
            if (IsKeepCurrentSelection(gesture)&&hitAdorner == null)
            {
                _services.ToolServices.ActivateTool(new MouseSelectionTool(gesture.MousePosition, gesture.MouseHostPosition, IsKeepCurrentSelection(gesture)));
                return;
            }

            if (hitAdorner == null)
            {
                // Without an adorner, only selected Steps are dragged, and only when the pressed
                // model item is one of them. For example, with selection {stepA, connectorC}, a
                // press on stepA drags {stepA}, and a press on empty space starts nothing.
                if (_services.SelectionServices.Selection.Any())
                {
                    draggedItems = new HashSet<DataObject>(_services.SelectionServices.Selection.OfType<Step>());
                    if (draggedItems.Count > 0 && draggedItems.Contains(data.ModelItem))
                    {
                        BeginOperation(null, destination, data, draggedItems, Rect.Empty, source);
                    }
                }

                return;
            }

            // Hit-tests the press position in root-visual coordinates to find which operation the
            // adorner part under the pointer offers.
            var adornerHitInfo = hitAdorner.HitTest(gesture.OriginalPositionRootVisual);

            if(IsNoOperation(adornerHitInfo))
                return;

          

            //A connector can only start a move operation when its source and target are selected
            if(hitAdorner.AdornedModel.GetType() == typeof(Connector))
            {
                var connector = (Connector) hitAdorner.AdornedModel;
                if(!_services.SelectionServices.Selection.Contains(connector.Source) || !_services.SelectionServices.Selection.Contains(connector.Target))
                    return;
            }
          
            // With at most one item selected, or with the adorned item outside the selection, the
            // selection is replaced by that item. Otherwise, all selected Steps move together.
            if (!IsMultipleSelection || !_services.SelectionServices.Selection.Contains(hitAdorner.AdornedModel))
            {
                _services.SelectionServices.SelectOnly(hitAdorner.AdornedModel);
                //A connector is not dragged on its own
                if (hitAdorner.AdornedModel.GetType() != typeof (Connector))
                {
                    draggedItems =  _services.SelectionServices.Selection;
                }
            }
            else
            {
                draggedItems = new HashSet<DataObject>(_services.SelectionServices.Selection.OfType<Step>());
            }

            var adornerBounds = Rect.Empty;

            // Converts the adorner bounds corner by corner from adorner-layer to model-view
            // coordinates; an empty rectangle stays Rect.Empty.
            var transformation = _services.LayerServices.AdornerLayerToModelViewTransformation;
            var rect = hitAdorner.GetAdornerBounds();
            if (!rect.IsEmpty)
            {
                adornerBounds = new Rect(
                    transformation.Transform(new Point(rect.Left, rect.Top)),
                    transformation.Transform(new Point(rect.Right, rect.Bottom)));
            }
            
            // A connector adorner or a selection without Steps leaves nothing to drag, so no
            // operation starts, though any selection change above remains.
            if (draggedItems == null || draggedItems.Count == 0)
                return;


            BeginOperation(adornerHitInfo, destination, data, draggedItems, adornerBounds, source);
        }

        /// <summary>
        /// Effectively initiates a drag operation
        /// </summary>
        /// <param name="adornerHitInfo">The hit adorner information, or null</param>
        /// <param name="destination">The current position</param>
        /// <param name="data">The gesture data</param>
        /// <param name="items">Items to be repositioned</param>
        /// <param name="adornerBounds">The adorner bounds in model view coordinates</param>
        /// <param name="source">The original position</param>
        private void BeginOperation(AdornerHitInfo<InteractiveOperation> adornerHitInfo, Point destination,
            GestureData data, HashSet<DataObject> items, Rect adornerBounds, Point source)
        {
            // Narrows the main tool to this task while dragging; OnEndAction calls
            // ActivateAllTasks to restore the others.
            _services.MainTool.ActivateOneTask(this);
            // With no hit adorner (dragging the selected steps), the operation is a move.
            var action = adornerHitInfo != null ? adornerHitInfo.Action : InteractiveOperation.Move;
            _operationHelper.BeginOperation("Move",
                items, true,
                adornerBounds, source, action);

            // A transaction-close request or an undo/redo start during the drag ends the operation
            // through OnEndAction, which also removes these handlers.
            _services.ShouldCloseOpenedTransaction += ServicesOnShouldCloseOpenedTransaction;
            _services.UndoRedoServices.BeforeStart += UndoRedoServicesOnBeforeStart;

            Activate(HoldMoveInput);
            Activate(ReleaseInput);

            // Applies the current pointer position at once rather than waiting for the next
            // hold-move input.
            _operationHelper.Move(destination);

            data.Handled = true;
        }

        private void ServicesOnShouldCloseOpenedTransaction(object sender, ShouldCloseOpenedTransactionEventArgs shouldCloseOpenedTransactionEventArgs)
        {
            OnEndAction(null, null);
        }

        private void UndoRedoServicesOnBeforeStart(object sender, System.EventArgs e)
        {
            OnEndAction(null, null);
        }

        #region Connector Center Drag Handler

        /// <summary>
        /// Reads the connector's three points, then opens a transactional mouse-move operation
        /// under the connect transaction name that calls OnDragEndPoint on each move. It also
        /// stores the pointer's offset from the middle point. Example: a pointer at (130.7, 80.2)
        /// and a middle point at (100.0, 50.9) give offsets 130-100=30 and 80-50=30.
        /// </summary>
        private void StartDragOnMoveOperation(Connector connector, Point atPoint)
        {
            Point startPoint, middlePoint, endPoint;
            connector.LoadPoints(out startPoint, out middlePoint, out endPoint);

            _mouseMoveOperationHelper = new TransactionalMouseMoveOperationHelper(_services, TransactionalMouseMoveOperationHelper.DefaultMovementComponent);

            _mouseMoveOperationHelper.BeginOperation(SR.TransactionConnect, atPoint, OnDragEndPoint, null);

            _connector = connector;

            _connectorInitialX = (int)atPoint.X - (int)middlePoint.X;
            _connectorInitialY = (int)atPoint.Y - (int)middlePoint.Y;
        }

        /// <summary>
        /// Sets the middle coordinates to the stored offsets plus the truncated delta since drag
        /// start; with offsets 30 and a delta of (12.6, -4.2), MiddleX becomes 42 and MiddleY
        /// becomes 26.
        /// </summary>
        private void OnDragEndPoint()
        {
            _connector.MiddleX = _connectorInitialX + (int)_mouseMoveOperationHelper.CurrentDelta.X;
            _connector.MiddleY = _connectorInitialY + (int)_mouseMoveOperationHelper.CurrentDelta.Y;
        }


        #endregion


        #endregion

        #endregion

    }
}
