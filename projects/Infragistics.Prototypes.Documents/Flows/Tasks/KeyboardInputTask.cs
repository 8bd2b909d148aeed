/*
 * Handles keyboard input in the flow designer. Backspace and Delete remove the selection, and the
 * arrow keys move a single-step selection to the nearest step in that direction. Tab either moves
 * to the step connected on the right or creates a new step connected to the right. A created step
 * is recorded in an undo transaction kept open in _currentAddTransaction. It is committed by
 * Enter, a mouse click, a selection change, a document switch, an undo, text editing or a
 * ShouldCloseOpenedTransaction request, and rejected by Escape. Both commit and reject re-activate
 * all tasks of the main tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    /// <summary>
    /// Task for keyboard interactions inside the flow designer
    /// </summary>
    [DeactivateWhenInteractiveOperationInProgress]
    public class KeyboardInputTask : BaseTask
    {
        private const string FlowToolboxOpenMachineSettingsKey = "FlowToolboxOpen";
        /// <summary>
        /// DefaultMargin is the gap between a step and the one Tab creates to its right; Delta
        /// widens the narrow alignment band used by GetNearestStep.
        /// </summary>
        private const int DefaultMargin = 50, Delta = 10;
        readonly FlowDesignerServices _services;

        /// <summary>
        /// Step that alignment is measured from during a run of arrow presses; cleared by
        /// WhileNavigationSelectionChanged when the selection changes by other means.
        /// </summary>
        Step _navigationOrigin;
        NavDirection _currentNavDirection;
        /// <summary>
        /// Open undo transaction for the step added by NewStep; null when no add is pending, and
        /// set back to null after commit or reject.
        /// </summary>
        IDataTransaction _currentAddTransaction;
        /// <summary>
        /// Not cleared on commit; StartInLineEdition reselects it after committing.
        /// </summary>
        Step _lastAddedStep;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="services"></param>
        public KeyboardInputTask(FlowDesignerServices services)
        {
            _services = services;
            // Backspace and Delete share one handler.
            this.SubscribeAndActivate(BackKeyInput, Delete, false);
            this.SubscribeAndActivate(DeleteKeyInput, Delete, false);

            this.SubscribeAndActivate(TabKeyInput, OnTab, false);

            this.SubscribeAndActivate(UpInput, OnArrowUp, false);
            this.SubscribeAndActivate(DownInput, OnArrowDown, false);
            this.SubscribeAndActivate(LeftInput, OnArrowLeft, false);
            this.SubscribeAndActivate(RightInput, OnArrowRight, false);
            this.SubscribeAndActivate(EnterKeyDownInput, OnEnter, false);

            this.SubscribeAndActivate(EscapeKeyInput, OnEscape, false);
            this.SubscribeAndActivate(LeftButtonDownInput, OnMouseClick, false);

            // A pending add is committed when an undo starts (see OnUndoRedoStarted).
            _services.UndoRedoServices.Started += OnUndoRedoStarted;

            // Selecting another item, or unselecting the new step, commits the pending add.
            _services.SelectionServices.SelectionChanged += SelectionServicesSelectionChanged;
            _services.ActiveDocumentChanged += ActiveDocumentChanged;
        }

        protected FlowDesignerServices FlowDesignerServices
        {
            get { return _services; }
        }

        /// <summary>
        /// Handles 'NewStep' event
        /// </summary>
        /// <param name="step"></param>
        protected virtual void NewStep(Step step)
        {

            // A null step does nothing, and any pending transaction is left open.
            if (step != null)
            {
                // Closes any earlier pending add first, so at most one add transaction is open at
                // a time.
                CommitTransaction();

                _services.SelectionServices.Unselect(step);
                // The new step copies the source step's size.
                var laneLayoutedStep = new Step
                {
                    Width = step.Width,
                    Height = step.Height
                };

                var margin = DefaultMargin;

                // Example: a step at X=100 with Width=120 gives the new step X=100+120+50=270, on
                // the same Y.
                laneLayoutedStep.X = step.X + step.Width + margin;
                laneLayoutedStep.Y = step.Y;

                // Looks for a step already occupying the place the new step would take.
                var intersectingStep = step.Flow.GetStepsInBounds(laneLayoutedStep.GetBoundsRect(), true).FirstOrDefault();

                // Begun before any model change, so the add, the connections and any moves below
                // fall inside this transaction.
                _currentAddTransaction = _services.UndoRedoServices.BeginTransaction(SR.TransactionAddStep);

                if (intersectingStep == null)
                {
                    //Simple add
                    step.Flow.Items.Add(laneLayoutedStep);
                    step.ConnectTo(laneLayoutedStep);

                }
                else
                {
                    //Needs re-layout.
                    step.Flow.Items.Add(laneLayoutedStep);
                    step.ConnectTo(laneLayoutedStep);

                    // If the source already linked to the blocking step, the new step is inserted
                    // between them: source to new step to blocking step.
                    if (step.IsConnectedTo(intersectingStep))
                    {
                        step.DisconnectFrom(intersectingStep);
                        laneLayoutedStep.ConnectTo(intersectingStep);
                    }

                    var steps = new List<Step> { laneLayoutedStep };

                    // The helper is asked to move steps to the right of the new step by its width
                    // plus the margin, e.g. 120+50=170, starting from a list that holds the new
                    // step.
                    FlowDesignerHelper.MoveNextStepsToDirection(laneLayoutedStep, steps, MoveDirection.Right, laneLayoutedStep.Width + margin);
                }

                _lastAddedStep = laneLayoutedStep;
                // Selects the new step and scrolls it into view, leaving room for the toolbox via
                // GetHorizontalMargin.
                _services.SelectionServices.SelectOnly(_lastAddedStep);

                var horizontalMargin = GetHorizontalMargin();


                _services.TranslateToCover(_lastAddedStep.GetBounds(), horizontalMargin, 40, Direction.Right);

                // Removing before adding keeps a single TextEditionStarted handler when NewStep
                // runs again before the handler fired.
                _services.ControlDesignServices.TextEditionStarted -= TextEditionStarted;
                _services.ControlDesignServices.TextEditionStarted += TextEditionStarted;

                // Both handlers are removed again by CommitTransaction or RejectTransaction once
                // the transaction closes.
                _services.ShouldCloseOpenedTransaction += ServicesOnShouldCloseOpenedTransaction;
                _services.UndoRedoServices.BeforeStart += UndoRedoServicesOnBeforeStart;
            }
        }

        /// <summary>
        /// Handles the 'Delete' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected virtual void Delete(object sender, ExecutedToolEventArgs args)
        {
            // The gesture is marked handled only when something was actually deleted.
            var gesture = (GestureData)args.Parameter;

            if (_services.SelectionServices.Selection.Count == 0)
                return;

            var deleted = _services.DeleteItems(_services.SelectionServices.Selection);
            if (deleted)
            {
                _services.SelectionServices.UnselectAll();
                gesture.Handled = true;
            }
        }

        /// <summary>
        /// Handles the 'ArrowUp' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnArrowUp(object sender, ExecutedToolEventArgs args)
        {
            Navigate(NavDirection.Up);
        }

        /// <summary>
        /// Handles the 'ArrowDown' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnArrowDown(object sender, ExecutedToolEventArgs args)
        {
            Navigate(NavDirection.Down);
        }

        /// <summary>
        /// Handles the 'ArrowLeft' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnArrowLeft(object sender, ExecutedToolEventArgs args)
        {
            Navigate(NavDirection.Left);
        }

        /// <summary>
        /// Handles the 'ArrowRight' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnArrowRight(object sender, ExecutedToolEventArgs args)
        {
            Navigate(NavDirection.Right);
        }

        /// <summary>
        /// Runs only with no interactive operation in progress and exactly one selected Step;
        /// non-step items in the selection are ignored by OfType.
        /// </summary>
        private void Navigate(NavDirection direction)
        {
            if (FlowDesignerServices.InteractiveOperationsServices.OperationInProgress)
                return;

            var steps = FlowDesignerServices.SelectionServices.Selection.OfType<Step>().ToList();
            if (!steps.Any() || steps.Count() > 1)
                return;

            var currentStep = steps.First();

            // The first press sets the origin; turning to a perpendicular direction restarts from
            // the current step, while reversing keeps the origin. Example: from A press Right to
            // B, then Left: alignment is still measured from A.
            if (_navigationOrigin == null)
            {
                _navigationOrigin = currentStep;
                _currentNavDirection = direction;
            }
            else if (_currentNavDirection != direction)
            {
                if (!AreNavDirectionOpposite(direction, _currentNavDirection))
                    _navigationOrigin = currentStep;

                _currentNavDirection = direction;
            }

            // Detached while this method changes the selection, so its own SelectOnly does not
            // clear the origin; the -= also prevents a duplicate subscription when it is re-added
            // below.
            _services.SelectionServices.SelectionChanged -= WhileNavigationSelectionChanged;

            var allSteps = GetPossibleSteps(currentStep.Flow, currentStep, direction);
            var nearestStep = GetNearestStep(allSteps, _navigationOrigin, direction);

            if (nearestStep != null)
            {
                _services.SelectionServices.SelectOnly(nearestStep);
                _services.TranslateToCover(nearestStep.GetBounds(), 2, Double.MinValue, Direction.Right);
            }

            _services.SelectionServices.SelectionChanged += WhileNavigationSelectionChanged;

        }

        /// <summary>
        /// True only for the Up/Down and Left/Right pairs; any other combination returns false.
        /// </summary>
        private bool AreNavDirectionOpposite(NavDirection direction, NavDirection currentNavDirection)
        {
            switch (direction)
            {
                case NavDirection.Up:
                    return currentNavDirection == NavDirection.Down;
                case NavDirection.Down:
                    return currentNavDirection == NavDirection.Up;
                case NavDirection.Left:
                    return currentNavDirection == NavDirection.Right;
                case NavDirection.Right:
                    return currentNavDirection == NavDirection.Left;
            }
            return false;
        }

        private void WhileNavigationSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _navigationOrigin = null;
        }

        /// <summary>
        /// Candidates lie strictly beyond the current step on the edge facing the direction, so the
        /// current step itself is excluded.
        /// </summary>
        private IEnumerable<Step> GetPossibleSteps(Flow flow, Step currentStep, NavDirection direction)
        {
            switch (direction)
            {
                case NavDirection.Down:
                    return flow.Items.OfType<Step>().Where(s => s.GetBottomY() > currentStep.GetBottomY());
                case NavDirection.Up:
                    return flow.Items.OfType<Step>().Where(s => s.Y < currentStep.Y);
                case NavDirection.Right:
                    return flow.Items.OfType<Step>().Where(s => s.GetRightX() > currentStep.GetRightX());
                case NavDirection.Left:
                    return flow.Items.OfType<Step>().Where(s => s.X < currentStep.X);
            }
            return null;
        }

        /// <summary>
        /// Two passes per direction. First, steps whose nearer edge lies within half the origin's
        /// size plus Delta of the origin's center; if none, the band widens to twice the origin's
        /// size. From the band, the step closest in the travel direction wins.
        /// </summary>
        private Step GetNearestStep(IEnumerable<Step> steps, Step originStep, NavDirection direction)
        {
            var allSteps = steps.ToList();
            switch (direction)
            {
                // Example: origin X=100, Width=120, center 160, narrow band 70. A step with X=200
                // (distance 40) qualifies. A step spanning 240 to 360 (distance 80) only qualifies
                // in the wide band of 240. The smallest Y is chosen.
                case NavDirection.Down:
                    var shortRangeRightNavDown = allSteps.Where(s => Math.Min(Math.Abs(originStep.GetCenterX() - s.X),
                        Math.Abs(originStep.GetCenterX() - s.GetRightX())) < originStep.Width / 2 + Delta)
                        .OrderBy(s => s.Y).FirstOrDefault();
                    return shortRangeRightNavDown ?? (allSteps
                    .Where(s => Math.Min(Math.Abs(originStep.GetCenterX() - s.X),
                        Math.Abs(originStep.GetCenterX() - s.GetRightX())) < originStep.Width * 2)
                        .OrderBy(s => s.Y).FirstOrDefault());
                case NavDirection.Up:
                    var shortRangeRightNavUp = allSteps.Where(s => Math.Min(Math.Abs(originStep.GetCenterX() - s.X),
                        Math.Abs(originStep.GetCenterX() - s.GetRightX())) < originStep.Width / 2 + Delta)
                        .OrderByDescending(s => s.Y).FirstOrDefault();
                    return shortRangeRightNavUp ?? (allSteps
                        .Where(s => Math.Min(Math.Abs(originStep.GetCenterX() - s.X),
                            Math.Abs(originStep.GetCenterX() - s.GetRightX())) < originStep.Width * 2)
                        .OrderByDescending(s => s.Y).FirstOrDefault());
                // Same scheme on the other axis, using the top and bottom edges against the
                // origin's center Y and its Height.
                case NavDirection.Right:
                    var shortRangeRightNavRight = allSteps.Where(s => Math.Min(Math.Abs(originStep.GetCenterY() - s.Y),
                        Math.Abs(originStep.GetCenterY() - s.GetBottomY())) < originStep.Height / 2 + Delta)
                        .OrderBy(s => s.X).FirstOrDefault();
                    return shortRangeRightNavRight ?? (allSteps
                        .Where(s => Math.Min(Math.Abs(originStep.GetCenterY() - s.Y),
                            Math.Abs(originStep.GetCenterY() - s.GetBottomY())) < originStep.Height * 2)
                        .OrderBy(s => s.X).FirstOrDefault());
                case NavDirection.Left:
                    var shortRangeRightNavLeft = allSteps.Where(s => Math.Min(Math.Abs(originStep.GetCenterY() - s.Y),
                       Math.Abs(originStep.GetCenterY() - s.GetBottomY())) < originStep.Height / 2 + Delta)
                       .OrderByDescending(s => s.X).FirstOrDefault();
                    return shortRangeRightNavLeft ?? (allSteps
                        .Where(s => Math.Min(Math.Abs(originStep.GetCenterY() - s.Y),
                            Math.Abs(originStep.GetCenterY() - s.GetBottomY())) < originStep.Height * 2)
                        .OrderByDescending(s => s.X).FirstOrDefault());
            }

            return null;
        }

        private void OnTab(object sender, ExecutedToolEventArgs args)
        {
            // The gesture is marked handled before any check, so Tab is consumed even when nothing
            // happens.
            var gesture = (GestureData)args.Parameter;
            gesture.Handled = true;

            // Acts only when exactly one item is selected and it is a Step.
            if (_services.SelectionServices.Selection.Count != 1)
                return;

            var currentStep = _services.SelectionServices.Selection.First() as Step;

            if (currentStep != null)
            {
                // Only this task is left active while Tab is processed.
                FlowDesignerServices.MainTool.ActivateOneTask(this);

                Step rightConnectedStep;
                if (FlowDesignerHelper.HasConnectedStepOnRight(currentStep, out rightConnectedStep))
                {
                    _services.SelectionServices.UnselectAll();
                    var horizontalMargin = GetHorizontalMargin();
                    _services.TranslateToCover(rightConnectedStep.GetBounds(), horizontalMargin, 40, Direction.Right);
                    _services.SelectionServices.SelectOnly(rightConnectedStep);
                }
                else
                {
                    NewStep(currentStep);
                }
            }
        }

        /// <summary>
        /// Base margin 40, plus the toolbox width converted by 100/Zoom when the toolbox is open.
        /// Example: toolbox 300 at zoom 200 gives 40 + 300 × 0.5 = 190.
        /// </summary>
        private double GetHorizontalMargin()
        {
            var horizontalMargin = 40d;
            if (_services.EnvironmentServices.UserRoot.Profile.FlowDesignerToolboxOpened)
                horizontalMargin += (FlowDesignerServices.FlowToolboxWidth * (100d / _services.ViewportServices.Zoom));

            return horizontalMargin;
        }

        private void UndoRedoServicesOnBeforeStart(object sender, EventArgs eventArgs)
        {
            CommitTransaction();
        }

        private void ServicesOnShouldCloseOpenedTransaction(object sender, ShouldCloseOpenedTransactionEventArgs shouldCloseOpenedTransactionEventArgs)
        {
            CommitTransaction();
        }

        /// <summary>
        /// Only an undo commits the pending add; a redo leaves it open.
        /// </summary>
        private void OnUndoRedoStarted(object sender, UndoableTransactionEventArgs e)
        {
            if (e.IsUndo)
                CommitTransaction();
        }

        private void TextEditionStarted(object sender, EventArgs e)
        {
            // The handler removes itself, so it runs at most once per added step.
            _services.ControlDesignServices.TextEditionStarted -= TextEditionStarted;
            StartInLineEdition();
           
        }

        private void OnEnter(object sender, ExecutedToolEventArgs e)
        {
            // Enter only acts while an add is still pending.
            if (_currentAddTransaction != null && !_currentAddTransaction.Committed)
                StartInLineEdition();
        }

        private void OnMouseClick(object sender, ExecutedToolEventArgs e)
        {
            CommitTransaction();
        }

        private void StartInLineEdition()
        {
            // Commits first, then reselects the added step and scrolls it into view.
            if (_currentAddTransaction!=null && !_currentAddTransaction.Committed)
            {
                CommitTransaction();

                var horizontalMargin = GetHorizontalMargin();

                _services.SelectionServices.SelectOnly(_lastAddedStep);
                _services.TranslateToCover(_lastAddedStep.GetBounds(), horizontalMargin, 40, Direction.Right);
            }
        }

        private void OnEscape(object sender, ExecutedToolEventArgs e)
        {
            // Discards the changes recorded by the pending add transaction.
            RejectTransaction();
        }

        /// <summary>
        /// Moves the step via the helper, then selects it alone and scrolls it into view.
        /// </summary>
        private void MoveStep(Step step, MoveDirection direction)
        {
            if (step != null)
            {
                FlowDesignerHelper.MoveStep(step, direction);
                _services.SelectionServices.SelectOnly(step);
                var horizontalMargin = GetHorizontalMargin();
                _services.TranslateToCover(step.GetBounds(), horizontalMargin, 40, Direction.Right);
            }
        }

        private void SelectionServicesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_currentAddTransaction != null)
            {
                // Only the first added and first removed items are checked: the add is committed
                // when the first added item is not the new step, or when the first removed item is
                // the new step.
                if ((e.AddedItems.Count > 0 && _lastAddedStep != e.AddedItems[0])
                    || (e.RemovedItems.Count > 0 && _lastAddedStep == e.RemovedItems[0]))
                    CommitTransaction();
            }
        }

        private void ActiveDocumentChanged(object sender, ActiveDocumentChangedEventArgs e)
        {
            CommitTransaction();
        }

        private void CommitTransaction()
        {

            // The guard keeps a transaction from being committed twice or after a reject.
            if (_currentAddTransaction != null && !_currentAddTransaction.Committed && !_currentAddTransaction.Rejected)
            {
                _currentAddTransaction.CommitChanges();
                _currentAddTransaction = null;

                _services.ControlDesignServices.TextEditionStarted -= TextEditionStarted;

                _services.ShouldCloseOpenedTransaction -= ServicesOnShouldCloseOpenedTransaction;
                _services.UndoRedoServices.BeforeStart -= UndoRedoServicesOnBeforeStart;
            }
            // Runs on every call, even when nothing was pending, restoring the tasks limited by
            // OnTab.
            FlowDesignerServices.MainTool.ActivateAllTasks();
        }

        private void RejectTransaction()
        {
            // Mirrors CommitTransaction but discards the changes instead of keeping them.
            if (_currentAddTransaction != null && !_currentAddTransaction.Committed && !_currentAddTransaction.Rejected)
            {
                _currentAddTransaction.RejectChanges();
                _currentAddTransaction = null;

                _services.ControlDesignServices.TextEditionStarted -= TextEditionStarted;

                _services.ShouldCloseOpenedTransaction -= ServicesOnShouldCloseOpenedTransaction;
                _services.UndoRedoServices.BeforeStart -= UndoRedoServicesOnBeforeStart;
            }
            FlowDesignerServices.MainTool.ActivateAllTasks();
        }



        /// <summary>
        /// Private direction set used only for arrow-key navigation.
        /// </summary>
        private enum NavDirection
        {
            Up,
            Down,
            Left,
            Right
        }
    }
}
