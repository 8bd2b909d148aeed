/*
 * Handles input aimed at the create-step adorner. A left click appends a copy-sized step to the
 * right of the single selected step and wires it into the chain. A press-hold-move on the adorner
 * hands a new StepCreationTask the focus, so that task can drag out the new step. _holdMoveStarted
 * stops repeated press-hold-move events from starting more than one creation until Initialize
 * clears it. Hold-move events are only marked handled here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Flows.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Documents.Flows.Services;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    public class CreateStepAdornerTask : BaseTask
    {
        /// <summary>
        /// Horizontal gap between a step and the step placed after it. It is also added to the
        /// width when following steps are pushed aside.
        /// </summary>
        private const int DefaultMargin = 50;

        private readonly FlowDesignerServices _services;
        private readonly CreateStepAdornerProvider _adornerProvider;
        private readonly FlowClipboardServices _flowClipboardServices;

        /// <summary>
        /// Set once a press-hold-move has started a creation. Only Initialize resets it.
        /// </summary>
        private bool _holdMoveStarted;

        public CreateStepAdornerTask(FlowDesignerServices services, CreateStepAdornerProvider createStepAdornerProvider, FlowClipboardServices flowClipboardServices)
        {
            _services = services;
            _adornerProvider = createStepAdornerProvider;
            _flowClipboardServices = flowClipboardServices;

            // Subscribe and activate Command handlers
            SubscribeAndActivate(LeftClickInput, OnLeftClick);
            SubscribeAndActivate(HoldMoveInput, OnHoldMove);
            SubscribeAndActivate(PressHoldMoveInput, OnPressHoldMove);
        }

        public void Initialize()
        {
            _holdMoveStarted = false;
        }

        /// <summary>
        /// Builds a fresh StepCreationTask on each call and makes it the focused task before asking
        /// it to create the step, so the following gestures go to that task.
        /// </summary>
        public void AddStep(Point position, Step sourceStep)
        {
            StepCreationTask task = new StepCreationTask(_services, _adornerProvider, _flowClipboardServices);
            _services.MainTool.SetFocusedTask(task);
            task.CreateStep(sourceStep, position);
        }

        #region Methods

        private void NewStep()
        {
            // Runs only when exactly one item is selected. A single selection that is not a Step
            // also does nothing.
            if (_services.SelectionServices.Selection.Count != 1)
                return;

            Step step = _services.SelectionServices.Selection.First() as Step;

            if (step != null)
            {
                _services.SelectionServices.Unselect(step);
                // Same size as the source and level with it. Example: X=100 and Width=120 give X =
                // 100 + 120 + 50 = 270.
                Step newStep = new Step()
                               {
                                   Width = step.Width,
                                   Height = step.Height,
                                   X = step.X + step.Width + DefaultMargin,
                                   Y = step.Y
                               };
                // Looks for an existing step overlapping the spot where the new step will go.
                Step nextStep = step.Flow.GetStepsInBounds(newStep.GetBoundsRect(), true, null).FirstOrDefault();

                _services.ExecuteInsideTransaction(SR.TransactionAddStep, () =>
                                                                              {
                                                                                  if (nextStep == null)
                                                                                  {
                                                                                      step.Flow.Items.Add(newStep);
                                                                                      step.ConnectTo(newStep);
                                                                                  }
                                                                                  else
                                                                                  {
                                                                                      step.Flow.Items.Add(newStep);
                                                                                      step.ConnectTo(newStep);

                                                                                      // If the source already led to the step in the way,
                                                                                      // that link is rerouted through the new step: source
                                                                                      // → new → next.
                                                                                      if (step.IsConnectedTo(nextStep))
                                                                                      {
                                                                                          step.DisconnectFrom(nextStep);
                                                                                          newStep.ConnectTo(nextStep);
                                                                                      }

                                                                                      IList<Step> movedSteps = new List<Step> { newStep };
                                                                                      // Passes direction Right and an offset of the new
                                                                                      // width plus the margin (120 + 50 = 170 in the
                                                                                      // example), with a list already holding newStep.
                                                                                      FlowDesignerHelper.MoveNextStepsToDirection(newStep, movedSteps, MoveDirection.Right, newStep.Width + DefaultMargin);
                                                                                  }

                                                                              });

                // After the transaction, the new step becomes the only selection and its bounds
                // are brought into view with a 40 margin.
                _services.SelectionServices.SelectOnly(newStep);

                _services.TranslateToCover(BoundsHelper.GetBounds(newStep), 40d);
            }
        }

        #endregion

        #region Command Handlers

        private void OnPressHoldMove(object sender, ExecutedToolEventArgs args)
        {

            GestureData args_GestureData = (GestureData)args.Parameter;
            CreateStepAdorner createStepAdornerItem = args_GestureData.GetHitAdorner<CreateStepAdorner>();

            // Returns without setting Handled when no CreateStepAdorner was hit, which leaves the
            // gesture for other handlers.
            if (createStepAdornerItem == null)
                return;

            args_GestureData.Handled = true;

            if (_holdMoveStarted)
                return;

            MouseGesture mouseGesture = (MouseGesture)args_GestureData.InputGesture;
            // Converts the pointer from input space to model-view canvas coordinates, the space
            // step positions use.
            Point point = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);
            // Becomes null when the adorned model is not a Step.
            Step sourceStep = createStepAdornerItem.AdornedModel as Step;
            AddStep(point, sourceStep);
            _holdMoveStarted = true;

        }

        private void OnHoldMove(object sender, ExecutedToolEventArgs args)
        {
            GestureData args_GestureData = (GestureData)args.Parameter;
            args_GestureData.Handled = true;
        }

        private void OnLeftClick(object sender, ExecutedToolEventArgs e)
        {
            NewStep();
        
        }

        #endregion

    }

}
