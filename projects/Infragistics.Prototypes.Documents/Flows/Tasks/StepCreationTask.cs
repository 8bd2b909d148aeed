/*
 * Lets the user drag a new step out of an existing step inside one undo transaction. CreateStep
 * opens the transaction, adds a connected step, fades the other steps and starts tracking the
 * mouse. OnMove then keeps the new step under the pointer, swaps it for an existing step the
 * pointer hovers, or restores it when the pointer leaves or a branch is marked. OnRelease commits,
 * splices the step into a marked branch, selects the result and tears down through FinishTask and
 * RemoveTask. Escape and a clipboard copy reject the transaction instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Flows.Adorners;
using Infragistics.Prototypes.Documents.Flows.Adorners.Policies;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Flows;
using Primitives = System.Windows;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    /// <summary>
    /// Represents the step creation task
    /// </summary>
    public class StepCreationTask : BaseTask
    {
        private readonly FlowDesignerServices _services;
        private readonly CreateStepAdornerProvider _createStepAdornerProvider;
        private readonly InsertInBranchAdornerPolicy _insertInBranchAdornerPolicy;
        /// <summary>
        /// Tracks the pointer during a creation; CreateStep registers OnMouseMoved with it, and
        /// that method reads its CurrentPoint.
        /// </summary>
        private readonly TransactionalMouseMoveOperationHelper _operationHelper;
        /// <summary>
        /// _sourceStep is where the drag started, _addedStep is the new step, and _targetStep is
        /// the existing step under the pointer. While _targetStep is set, _addedStep is out of the
        /// flow and the source connects to the target instead.
        /// </summary>
        private Step _sourceStep, _targetStep, _addedStep;
        /// <summary>
        /// The connector from the source to whichever step it currently ends at; OnRelease selects
        /// it or its target, and RemoveTask may hand it to the MoveResizeTask.
        /// </summary>
        private Connector _modifiedConnector;
        /// <summary>
        /// Non-null only while a creation is pending; OnMove ignores gestures without it, and
        /// FinishTask tears the task down only once it is cleared.
        /// </summary>
        private IDataTransaction _currentTransaction;
        /// <summary>
        /// _alreadyConnectedToTarget records that the source was linked to the hovered step before
        /// the hover, so leaving that step keeps the older link. _mustEnableDragConnectorBehavior
        /// is set by OnRelease and consumed by RemoveTask.
        /// </summary>
        private bool _alreadyConnectedToTarget, _mustEnableDragConnectorBehavior;

        /// <summary>
        /// Initializes a new instance of the <see cref="StepCreationTask"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <param name="createAdornerProvider">The create adorner provider.</param>
        /// <param name="flowClipboardServices">The flowClipboardServices.</param>
        public StepCreationTask(FlowDesignerServices services, CreateStepAdornerProvider createAdornerProvider, FlowClipboardServices flowClipboardServices)
        {
            _services = services;
            _createStepAdornerProvider = createAdornerProvider;
            _insertInBranchAdornerPolicy = _services.ContainerServices.GetExportedValue<InsertInBranchAdornerPolicy>();
            _operationHelper = new TransactionalMouseMoveOperationHelper(services, 15);

            // Mouse move input to create the step and mouse release for ends actions
            SubscribeAndActivate(HoldMoveInput, OnMove, false);
            SubscribeAndActivate(ReleaseInput, OnRelease, false);

            // Stop create step if escape key is pressed, ignore backspace, delete and zoom inputs
            SubscribeAndActivate(Key.Escape, OnEscape);
            SubscribeAndActivate(Key.Back, CancelAction);
            SubscribeAndActivate(DeleteKeyInput, CancelAction, false);
            SubscribeAndActivate(ZoomCommandInput, CancelAction, false);

            // Copying to the clipboard ends a creation the way Escape does, rejecting the pending
            // transaction.
            flowClipboardServices.AfterCopy += ClipboardServices_AfterCopy;
        }

        /// <summary>
        /// Creates the step that will follow from the specified source step in the specified position
        /// </summary>
        /// <param name="sourceStep">The source step.</param>
        /// <param name="position">The position.</param>
        public void CreateStep(Step sourceStep, Point position)
        {
            // Every model change from here until OnRelease or OnEscape goes into this "AddStep"
            // transaction, so the changes are committed or rejected together.
            _currentTransaction = _services.UndoRedoServices.BeginTransaction("AddStep");
            // The new step takes the source's size and is centered on the pointer: position
            // (200,150) with a 100x60 source gives X 150, Y 120. The halves use integer division.
            var stepAdded = CreateStep((int)position.X - sourceStep.Width / 2, (int)position.Y - sourceStep.Height / 2, sourceStep.Width, sourceStep.Height);
            _addedStep = stepAdded;
            // _sourceStep must be assigned before AddNewStep and SetAllStepsTransparent, which
            // both read it.
            _sourceStep = sourceStep;
            AddNewStep(stepAdded);
            _createStepAdornerProvider.DisableAdorner();
            _insertInBranchAdornerPolicy.ActivateOnItem(sourceStep);
            _operationHelper.BeginOperation(position, OnMouseMoved);
            // These subscriptions make an outside request to close the transaction, or the start
            // of another undo/redo operation, commit this creation first; RemoveTask removes them.
            _services.ShouldCloseOpenedTransaction += ServicesOnShouldCloseOpenedTransaction;
            _services.UndoRedoServices.BeforeStart += UndoRedoServicesOnBeforeStart;
            SetAllStepsTransparent(true);
        }

        /// <summary>
        /// Creates the step with the specified data
        /// </summary>
        /// <param name="stepX">The x coordinate of the new step.</param>
        /// <param name="stepY">The y coordinate of the new step.</param>
        /// <param name="width">The width of the new step.</param>
        /// <param name="height">The height of the new step.</param>
        /// <returns>A new step with the specified data</returns>
        protected virtual Step CreateStep(int stepX, int stepY, int width, int height)
        {
            return new Step(false) {Width = width, Height = height, X = stepX, Y = stepY};
        }

        /// <summary>
        /// Called when [after step creation].
        /// </summary>
        /// <param name="newStep">The new step.</param>
        protected virtual void AddNewStep(Step newStep)
        {
            // Puts the step into the source's flow, links the source to it and records the
            // connector. OnMove repeats these three steps when the pointer leaves a hovered step.
            _sourceStep.Flow.Items.Add(newStep);
            _sourceStep.ConnectTo(newStep);
            _modifiedConnector = _sourceStep.GetConnectorTo(newStep);
        }

        /// <summary>
        /// Servicesses the on should close opened transaction.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="shouldCloseOpenedTransactionEventArgs">The <see cref="ShouldCloseOpenedTransactionEventArgs"/> instance containing the event data.</param>
        private void ServicesOnShouldCloseOpenedTransaction(object sender, ShouldCloseOpenedTransactionEventArgs shouldCloseOpenedTransactionEventArgs)
        {
            // Commits the creation as if the mouse had been released, then runs FinishTask.
            OnRelease();
            FinishTask();
        }

        /// <summary>
        /// Clipboardses the services_ after copy.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ClipboardServices_AfterCopy(object sender, EventArgs e)
        {
            OnEscape(sender, null);
        }

        /// <summary>
        /// Called when [move].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnMove(object sender, ExecutedToolEventArgs args)
        {
            var gestureData = (GestureData)args.Parameter;
            // With no pending transaction, such as after a commit or rollback, the gesture is
            // swallowed and nothing moves.
            if (_currentTransaction == null)
            {
                gestureData.Handled = true;
                return;
            }
            var mouseGesture = (MouseGesture)gestureData.InputGesture;
            // Converts the pointer to model-view canvas coordinates before the helper moves the
            // step.
            var modelPoint = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);
            _operationHelper.Move(modelPoint);
            // A branch marked for insertion takes priority over hovering, because the new step
            // must stay in the flow for OnRelease to splice it in.
            var markedStep = GetMarkedStep(_sourceStep);
            if (markedStep != null)
            {
                if (_targetStep != null)
                {
                    // Removes the source-to-target link only if this drag created it; setting the
                    // target committed and transparent again undoes its hover state.
                    if (!_alreadyConnectedToTarget) _sourceStep.DisconnectFrom(_targetStep);
                    _targetStep.SetIsCommitted(true);
                    _targetStep.SetIsTransparent(true);
                    _targetStep = null;
                    // Re-adds _addedStep and its connector, which were removed when the pointer
                    // first reached the target.
                    _sourceStep.Flow.Items.Add(_addedStep);
                    _sourceStep.ConnectTo(_addedStep);
                    _modifiedConnector = _sourceStep.GetConnectorTo(_addedStep);
                    return;
                }
            }
            else
            {
                //Get the screen point of the mouse and convert it to the point of the rootvisual
                var rootVisual = Application.Current.RootVisual;
                // The helper's point is in model-view coordinates, but hit-testing needs
                // root-visual coordinates, so the model-view-to-element transform for the root
                // visual converts it.
                var elementTransformation = _services.LayerServices.ModelViewToElementTransformation(rootVisual);
                var screenPoint = elementTransformation.Transform(_operationHelper.CurrentPoint);

                // Takes the first step in the hit tree that is neither the source nor the step
                // being created.
                Step newTarget = _services.ModelViewServices.GetModelItemsTreeAt(screenPoint).OfType<Step>().FirstOrDefault(step => step != _sourceStep && step != _addedStep);
                if (newTarget != null)
                {
                    // Moving from one target to another releases the previous target. Moving onto
                    // a first target instead takes the new step out of the flow, so the source
                    // links only to existing steps.
                    if (_targetStep != null)
                    {
                        if (!_alreadyConnectedToTarget) _sourceStep.DisconnectFrom(_targetStep);
                        _targetStep.SetIsCommitted(true);
                        _targetStep.SetIsTransparent(true);
                    }
                    else
                    {
                        _sourceStep.DisconnectFrom(_addedStep);
                        _sourceStep.Flow.Items.Remove(_addedStep);
                    }
                    _targetStep = newTarget;
                    // Checked before connecting, so a link that existed before the hover is
                    // remembered and kept later.
                    _alreadyConnectedToTarget = _sourceStep.IsConnectedTo(_targetStep);
                    // The hovered step stays uncommitted until the pointer leaves it or OnRelease
                    // commits.
                    _targetStep.SetIsCommitted(false);
                    if (!_alreadyConnectedToTarget) _sourceStep.ConnectTo(newTarget);
                    _modifiedConnector = _sourceStep.GetConnectorTo(newTarget);
                    return;
                }
                // The pointer is over empty canvas after hovering a target, so this does the same
                // restore as the marked-branch case and brings the new step back.
                if (_targetStep != null)
                {
                    if (!_alreadyConnectedToTarget) _sourceStep.DisconnectFrom(_targetStep);
                    _sourceStep.Flow.Items.Add(_addedStep);
                    _sourceStep.ConnectTo(_addedStep);
                    _targetStep.SetIsCommitted(true);
                    _targetStep.SetIsTransparent(true);
                    _targetStep = null;
                    _modifiedConnector = _sourceStep.GetConnectorTo(_addedStep);
                }
            }
        }

        /// <summary>
        /// Called when [mouse moved].
        /// </summary>
        private void OnMouseMoved()
        {
            // Keeps the new step centered on the pointer: CurrentPoint (300,200) with a 100x60
            // step gives X 250, Y 170.
            _addedStep.X = (int)_operationHelper.CurrentPoint.X - _addedStep.Width / 2;
            _addedStep.Y = (int)_operationHelper.CurrentPoint.Y - _addedStep.Height / 2;
        }

        /// <summary>
        /// Called when [release].
        /// </summary>
        private void OnRelease(object sender = null, ExecutedToolEventArgs e = null)
        {
            Step stepMarked = GetMarkedStep(_sourceStep);
            _operationHelper.EndOperation(false);
            // Splices into the marked branch by removing the direct link between source and marked
            // step in both directions and linking the new step onward. The source keeps its link
            // to the new step, giving source, then new step, then marked step.
            if (stepMarked != null)
            {
                _sourceStep.DisconnectFrom(stepMarked);
                stepMarked.DisconnectFrom(_sourceStep);
                _addedStep.ConnectTo(stepMarked);
                InsertStepInStepBranch(_sourceStep, stepMarked);
            }
            if (_currentTransaction != null && !_currentTransaction.Committed)
            {
                // The transaction is committed once, and the step left in the flow gets
                // SetIsCommitted(true). That step is the new one, or the hovered target when the
                // new step was removed.
                _currentTransaction.CommitChanges();
                // Clearing the transaction is what later lets FinishTask tear the task down.
                _currentTransaction = null;
                (_sourceStep.Flow.Items.Contains(_addedStep) ? _addedStep : _targetStep).SetIsCommitted(true);
            }
            // Skipped when the connector has lost either end.
            if (_modifiedConnector != null && _modifiedConnector.Source != null && _modifiedConnector.Target != null)
            {
                // When the straight segment between the connector's endpoints cuts across another
                // step, RemoveTask later switches MoveResizeTask into connector center drag mode
                // for this connector.
                if (ConnectorAboveStep(_modifiedConnector))
                {
                    _mustEnableDragConnectorBehavior = true;
                }
                var rect = _modifiedConnector.Source.GetBoundsRect();
                rect.Intersect(_modifiedConnector.Target.GetBoundsRect());
                // Rect.Intersect leaves an empty rectangle when the two bounds do not overlap.
                // Only then is the connector selected; otherwise the target step is selected.
                if (rect.IsEmpty)
                {
                    _services.SelectionServices.SelectOnly(_modifiedConnector);
                }
                else
                {
                    _services.SelectionServices.SelectOnly(_modifiedConnector.Target);
                }
            }
            // e is null when the event handlers call this, since they have no gesture to mark.
            if (e != null)
            {
                var gestureData = (GestureData)e.Parameter;
                gestureData.Handled = true;
            }
            FinishTask();
        }

        /// <summary>
        /// Tests whether a step other than the connector's two ends lies across the straight
        /// segment from start to end, ignoring the control point read by LoadPoints. The candidates
        /// are the steps found in the endpoints' bounding box, and each is tested with
        /// LineAboveStep.
        /// </summary>
        private bool ConnectorAboveStep(Connector modifiedConnector)
        {
            Primitives.Point start = default(Primitives.Point), end = default(Primitives.Point), control = default(Primitives.Point);
            modifiedConnector.LoadPoints(out start, out control, out end);
            // Normalizes the corners so the box is valid in any direction: start (100,0) and end
            // (0,80) give a box at (0,0), 100 wide and 80 high.
            var topLeft = new Point(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y));
            var bottomRight = new Point(Math.Max(start.X, end.X), Math.Max(start.Y, end.Y));
            var stepsBetweenConnector = modifiedConnector.Flow.GetStepsInBounds(new Primitives.Rect(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y), false);
            return stepsBetweenConnector.Where(s => s != modifiedConnector.Source && s != modifiedConnector.Target).Any(
                step => LineAboveStep(start, end, step));
        }

        /// <summary>
        /// Tears the task down only when no transaction is pending; mid-creation it only marks the
        /// gesture handled.
        /// </summary>
        private void FinishTask(object sender = null, ExecutedToolEventArgs e = null)
        {
            if (_currentTransaction == null)
            {
                RemoveTask();
            }
            if (e != null)
            {
                var gestureData = (GestureData)e.Parameter;
                gestureData.Handled = true;
            }
        }

        /// <summary>
        /// Places the new step between the source and marked steps along the direction from
        /// GetDirectionToMove, aligned with the marked step on the other axis.
        /// </summary>
        private void InsertStepInStepBranch(Step sourceStep, Step stepMarked)
        {
            //Get the direction to move
            var direction = GetDirectionToMove(sourceStep, stepMarked);
            int difference;
            if (HaveSpace(sourceStep, stepMarked, direction, out difference))
            {
                // With room, the new step is centered between the two centers. Source X 0 and
                // marked X 400, both 100 wide, give centers 50 and 450 and midpoint 250, so the
                // new step lands at X 200.
                if (direction == MoveDirection.Left || direction == MoveDirection.Right)
                {
                    var sourceCenter = sourceStep.X + sourceStep.Width / 2;
                    var markedCenter = stepMarked.X + stepMarked.Width / 2;
                    var middlePoint = sourceCenter + ((markedCenter - sourceCenter) / 2);
                    var positionX = middlePoint - (_addedStep.Width / 2);
                    _addedStep.X = positionX;
                    _addedStep.Y = stepMarked.Y;
                }
                else
                {
                    var positionYSource = sourceStep.Y + sourceStep.Height / 2;
                    var positionYMarked = stepMarked.Y + stepMarked.Height / 2;
                    var middlePoint = positionYSource + ((positionYMarked - positionYSource) / 2);
                    var positionY = middlePoint - (_addedStep.Height / 2);
                    _addedStep.Y = positionY;
                    _addedStep.X = stepMarked.X;
                }
            }
            else
            {
                // Without room, the new step goes 50 past the source's edge that faces the marked
                // step, and the shortfall goes to FlowDesignerHelper.MoveNextStepsToDirection with
                // the new step as start. With the marked step at X 250 in the example above, the
                // difference is -50, the new step sits at X 150, and 50 is passed.
                if (direction == MoveDirection.Left || direction == MoveDirection.Right)
                {
                    _addedStep.X = direction == MoveDirection.Right ? sourceStep.X + sourceStep.Width + 50 : sourceStep.X - (_addedStep.Width + 50);
                    _addedStep.Y = stepMarked.Y;
                }
                else
                {
                    _addedStep.Y = direction == MoveDirection.Down ? sourceStep.Y + sourceStep.Height + 50 : sourceStep.Y - (_addedStep.Height + 50);
                    _addedStep.X = stepMarked.X;
                }
                List<Step> stepsToMoveFrom = new List<Step> { _addedStep };
                FlowDesignerHelper.MoveNextStepsToDirection(_addedStep, stepsToMoveFrom, direction, Math.Abs(difference));
            }
        }

        /// <summary>
        /// difference is the gap between the facing edges minus the new step's size plus 100; zero
        /// or more means the step fits. For Right with the marked step at X 400 and the source's
        /// right edge at 100: 300 - (100 + 100) = 100. Abs makes the edge order irrelevant.
        /// </summary>
        private bool HaveSpace(Step sourceStep, Step stepMarked, MoveDirection direction, out int difference)
        {
            //sets the left position to the left if the marked step or the rigth border of the source step depending the direction of the added step
            if (direction == MoveDirection.Left || direction == MoveDirection.Right)
            {
                var left = direction == MoveDirection.Left ? stepMarked.GetRightX() : stepMarked.X;
                var right = direction == MoveDirection.Left ? sourceStep.X : sourceStep.GetRightX();

                difference = Math.Abs(left - right) - (_addedStep.Width + 100);

                return difference >= 0;
            }

            // The vertical case mirrors it: Up measures from the marked step's bottom to the
            // source's top, and Down from the source's bottom to the marked step's top.
            var top = direction == MoveDirection.Up ? stepMarked.GetBottomY() : stepMarked.Y;
            var bottom = direction == MoveDirection.Up ? sourceStep.Y : sourceStep.GetBottomY();

            difference = Math.Abs(top - bottom) - (_addedStep.Height + 100);

            return difference >= 0;
        }

        /// <summary>
        /// Determines the direction to move the added step following the direction of source and target step
        /// </summary>
        /// <returns></returns>
        private MoveDirection GetDirectionToMove(Step sourceStep, Step stepMarked)
        {
            // Horizontal separation is tested before vertical, so a marked step both to the right
            // and below gives Right, and overlapping boxes fall back to Right. Up means the source
            // lies wholly below the marked step.
            if (sourceStep.X + sourceStep.Width < stepMarked.X)
            {
                return MoveDirection.Right;
            }
            if (sourceStep.X > stepMarked.X + stepMarked.Width)
            {
                return MoveDirection.Left;
            }
            if (sourceStep.Y > stepMarked.Y + stepMarked.Height)
            {
                return MoveDirection.Up;
            }
            if (stepMarked.Y > sourceStep.Y + sourceStep.Height)
            {
                return MoveDirection.Down;
            }
            return MoveDirection.Right;
        }

        /// <summary>
        /// Gets the marked step in the source step
        /// </summary>
        /// <returns></returns>
        private Step GetMarkedStep(Step sourceStep)
        {
            // Considers connectors leaving sourceStep, plus bidirectional ones arriving at it, and
            // skips the one to the new step. The first connector whose far end reports
            // GetBranchIsMarkedToInsert wins; the method returns that far end, or null.
            Connector connector = sourceStep.Connectors.FirstOrDefault(c =>
            {
                if ((c.Source == sourceStep || (c.Bidirectional && c.Target == sourceStep)) && c.Target != _addedStep)
                {
                    return (c.Source == sourceStep ? c.Target : c.Source).GetBranchIsMarkedToInsert();
                }
                return false;
            });

            if (connector == null) return null;
            return connector.Source != sourceStep ? connector.Source : connector.Target;
        }

        private void OnEscape(object sender, ExecutedToolEventArgs e)
        {
            // Rejects the transaction only if it is still uncommitted.
            if (_currentTransaction != null && !_currentTransaction.Committed)
            {
                _currentTransaction.RejectChanges();
                _currentTransaction = null;
            }
            // Unlike OnRelease, no selection changes and no gesture is marked handled; e is null
            // when this comes from the clipboard handler.
            _operationHelper.EndOperation(false);
            RemoveTask();
        }

        /// <summary>
        /// Cancels the actions made with backspace, delete and zoom inputs
        /// </summary>
        private void CancelAction(object sender, ExecutedToolEventArgs e)
        {
            // Only marks the gesture handled and leaves the task state untouched.
            var gestureData = (GestureData)e.Parameter;
            gestureData.Handled = true;
        }

        private void RemoveTask()
        {
            // Undoes what CreateStep set up: transparency, adorner, policy and event
            // subscriptions. Removing a .NET event handler that was never added has no effect.
            SetAllStepsTransparent(false);
            Deactivate(MoveInput);
            Deactivate(LeftButtonDownInput);
            _services.MainTool.CleanFocusedTask();
            if (_mustEnableDragConnectorBehavior)
            {
                // First throws InvalidOperationException if MainTool has no MoveResizeTask. The
                // flag is reset so the switch happens once per creation.
                var moveResizeTask = _services.MainTool.Tasks.OfType<MoveResizeTask>().First();
                moveResizeTask.ActivateConnectorCenterDragMode(_modifiedConnector);
                _mustEnableDragConnectorBehavior = false;
            }          
            _createStepAdornerProvider.EnableAdorner();
            _insertInBranchAdornerPolicy.DeactivateCurrentItem();
            _services.ShouldCloseOpenedTransaction -= ServicesOnShouldCloseOpenedTransaction;
            _services.UndoRedoServices.BeforeStart -= UndoRedoServicesOnBeforeStart;
        }

        private void UndoRedoServicesOnBeforeStart(object sender, System.EventArgs e)
        {
            // Before another undo/redo operation starts, the pending creation is committed and
            // ended the same way a mouse release does.
            OnRelease();
            FinishTask();
        }

        private void SetAllStepsTransparent(bool transparent)
        {
            // Reads _sourceStep, which CreateStep assigns first. Every step except the source is
            // changed, including the new step and any hovered target.
            if (_sourceStep.Flow != null)
            {
                var steps = _sourceStep.Flow.Items.OfType<Step>().Where(s1 => s1 != _sourceStep);

                foreach (var step in steps)
                {
                    step.SetIsTransparent(transparent);
                }
            }
        }

        private bool IsLeft(Primitives.Point line1, Primitives.Point line2, Primitives.Point point)
        {
            // Sign of the 2D cross product of (line2 - line1) and (point - line1); a strictly
            // positive value is one side, and a point exactly on the line counts with the other
            // side. Line (0,0)-(100,100) and point (40,50) give 100*50 - 100*40 = 1000, so true.
            return ((line2.X - line1.X) * (point.Y - line1.Y) - (line2.Y - line1.Y) * (point.X - line1.X)) > 0;
        }

        private bool LineAboveStep(Primitives.Point line1, Primitives.Point line2, Step step)
        {
            var points = new List<Primitives.Point> { new Primitives.Point(step.X, step.Y), new Primitives.Point(step.X + step.Width, step.Y), new Primitives.Point(step.X, step.Y + step.Height), new Primitives.Point(step.X + step.Width, step.Y + step.Height) };
            // True when the four corners fall on both sides of the infinite line through line1 and
            // line2, so the line passes through the rectangle. With line (0,0)-(100,100) and a
            // 20x20 step at (40,30), corner (40,30) gives -1000 and corner (40,50) gives 1000, so
            // the result is true.
            var stepAreUnderLine = points.Any(p => IsLeft(line1, line2, p)) && points.Any(p => !IsLeft(line1, line2, p));
            return stepAreUnderLine;
        }
    }
}
