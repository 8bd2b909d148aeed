#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Controls;
using System.Collections;
using System.Windows;

#endregion // Using directives

namespace Infragistics.Prototypes.Documents.Flows
{
    /// <summary>
    /// Provides helper methods to support a flow designer. 
    /// </summary>
    public static class FlowDesignerHelper
    {
        /// <summary>
        /// Indicates margin by default. 
        /// </summary>
        public const int DefaultMargin = 50;

        #region Moving steps

        /// <summary>
        /// Moves the steps to the Up/Down direction recursively, until the step is out of any bounds with another steps. 
        /// </summary>
        public static void MoveSteps(ICollection<Step> stepsToMove, MoveDirection direction, IList<Step> stepsAlreadyMoved, int value, int minValue = int.MaxValue)
        {
            // Steps found in the same line as a moved step are gathered here and moved in a later
            // pass, so the collection being enumerated is never changed while it is read.
            List<Step> stepsToMove2 = new List<Step>();
            
            foreach (var step in stepsToMove)
            {
                if (!stepsAlreadyMoved.Contains(step))
                {
                    switch (direction)
                    {
                        case MoveDirection.Up:
                            // minValue only limits the first pass; the follow-up call at the end
                            // passes int.MaxValue, so steps gathered from lines are shifted by
                            // value plus margin without this clamp.
                            if (minValue < int.MaxValue) // Means that the minValue was initialized and MoveSteps() was called recursively.
                            {
                                int newY = step.Y - value - DefaultMargin;
                                // Keeps the step's bottom at least one margin above minValue.
                                // Example: minValue 300, margin 50, height 80 gives Y no greater
                                // than 170, with the bottom at 250.
                                if (newY + step.Height > minValue - DefaultMargin)
                                {
                                    step.Y = minValue - DefaultMargin - step.Height;
                                }
                                else {
                                    step.Y = newY;
                                }

                            }
                            else
                                step.Y = step.Y - value - DefaultMargin;

                            break;
                        case MoveDirection.Down:
                            if (minValue < int.MaxValue) // Means that the minValue was initialized and MoveSteps() was called recursively.
                            {
                                int newY = step.Y + value + DefaultMargin;
                                // Keeps the step's top at least one margin below minValue.
                                // Example: minValue 400 gives Y of at least 450.
                                step.Y = Math.Max(minValue + DefaultMargin, newY);
                            }
                            else
                                step.Y = step.Y + value + DefaultMargin;

                            break;
                    }

                    // Recording the step before gathering its line keeps it from being queued
                    // again, so each step moves at most once across the whole recursion.
                    stepsAlreadyMoved.Add(step);

                    //// Make more selected steps to move if required. This is only required for stepsToMove in the parallel branches. 
                    var copy = step;
                    var stepsInTheLine = step.Flow.GetStepsInLine(step).Where(s => s != copy);
                    foreach (var stepInTheLine in stepsInTheLine)
                    {
                        if (!stepsToMove.Contains(stepInTheLine) && !stepsToMove2.Contains(stepInTheLine) && !stepsAlreadyMoved.Contains(stepInTheLine))
                            stepsToMove2.Add(stepInTheLine);
                    }
                }                
            }

            // Recursion ends once a pass finds no unmoved step in any line.
            if (stepsToMove2.Count > 0)
                MoveSteps(stepsToMove2, direction, stepsAlreadyMoved, value, int.MaxValue);
        }

        /// <summary>
        /// Moves the specified step in a branch to the up/down direction keeping the alignment with other backward steps.
        /// </summary>
        public static void MoveStep(Step step, MoveDirection direction)
        {
            if (step != null)
            {
                var nextStep = step.GetNextStep();
                var previousStep = step.GetPreviousStep();
                if (nextStep != null)
                {
                    // Only when a next step exists, the step is taken out of its chain: the
                    // previous step is linked straight to the next, and the steps to its right
                    // close the gap.
                    step.DisconnectFrom(nextStep);

                    if (previousStep != null)
                    {
                        // Connect to the next step if there is one.
                        previousStep.ConnectTo(nextStep);
                    }

                    // Move all right steps to the left.
                    MoveNextStepsToLeft(step);
                }

                // 1. Move to selected direction.
                switch (direction)
                {
                    case MoveDirection.Up:
                        // Up and Down shift by the step's own height plus margin. Example: height
                        // 80 moves it 130.
                        step.Y = step.Y - step.Height - DefaultMargin;
                        break;
                    case MoveDirection.Down:
                        step.Y = step.Y + step.Height + DefaultMargin;
                        break;
                }

                // Connect to step at direction.
                // 2. Connect previous step to the next step.
                // 3. Connect current to next step.
                var connectableOnDirection = step.Flow.GetStepsInBounds(step.GetBoundsRect(), true, null).FirstOrDefault(s => s != step);
                // The first other step overlapping the new position decides what happens next.
                if (connectableOnDirection != null)
                {
                    var prevOfNext = connectableOnDirection.GetAllPreviousSteps();
                    if (prevOfNext.Any())
                    {
                        var firstPreviousStep = prevOfNext.First();
                        // The step is spliced in ahead of the overlapped step only when both hang
                        // off the same previous step. The steps in its way are then pushed right
                        // by width plus margin. Otherwise nothing further changes.
                        if (firstPreviousStep == previousStep)
                        {
                            firstPreviousStep.DisconnectFrom(connectableOnDirection);
                            step.ConnectTo(connectableOnDirection);

                            var stepsToMove = new List<Step> { step };
                            MoveNextStepsToDirection(step, stepsToMove, MoveDirection.Right, step.Width + DefaultMargin);
                            return;
                        }                        
                    }
                    else
                    {                       
                        // The overlapped step has no predecessor, so the rest of the line is
                        // pushed away from the moved step's leading edge: its top for Up, its
                        // bottom for Down. The step itself is passed as already moved, so it stays
                        // put.
                        var stepsInTheLine = step.Flow.GetStepsInLine(step).Where(s => s != step).ToList();
                        int point = direction == MoveDirection.Up ? step.Y : step.Y + step.Height;
                        MoveSteps(stepsInTheLine, direction, new List<Step> { step }, step.Height, point);
                    }                   
                }
            }


        }

        /// <summary>
        /// Moves the steps to a specified direction when the new step would intercept with other step.
        /// </summary>
        public static void MoveNextStepsToDirection(Step newStep, IList<Step> alreadyMoved, MoveDirection direction, int difference)
        {
            // alreadyMoved is the caller's list and grows with every shift, so no step is moved
            // twice. The loop ends when no unmoved step overlaps the last one moved.
            var stepToMove = newStep.Flow.GetStepsInBounds(newStep.GetBoundsRect(), false, newStep).FirstOrDefault(s => !alreadyMoved.Contains(s));

            while (stepToMove != null)
            {
                switch (direction)
                {
                    case MoveDirection.Up:
                        stepToMove.Y -= difference;
                        break;
                    case MoveDirection.Down:
                        stepToMove.Y += difference;
                        break;
                    case MoveDirection.Left:
                        stepToMove.X -= difference;
                        break;
                    case MoveDirection.Right:
                        stepToMove.X += difference;
                        break;                    
                }
                alreadyMoved.Add(stepToMove);

                var prevStep = stepToMove;
                // The search continues from the step just moved, so a chain of overlapping steps
                // is pushed along one at a time.
                stepToMove = stepToMove.Flow.GetStepsInBounds(stepToMove.GetBoundsRect(), false, stepToMove).FirstOrDefault(s => s != prevStep && !alreadyMoved.Contains(s));
            }
        }

        /// <summary>
        /// Gets a value indicating if the next step is at the right of the current step.
        /// </summary>
        public static bool HasConnectedStepOnRight(Step step, out Step nextStep)
        {            
            // Only next steps strictly to the right count; among them the topmost wins. Returns
            // false with a null step when none exist.
            nextStep = step.GetAllNextSteps().Where(s => s.X > step.X).OrderBy(st => st.Y).FirstOrDefault();

            return nextStep != null;
        }

        #endregion // Moving steps

        /// <summary>
        /// Moves all steps at the right of the new step to the left. 
        /// </summary>
        private static void MoveNextStepsToLeft(Step newStep)
        {
            // Get bounding rect of new step plus next steps to the left.
            var r = newStep.GetBoundsRect().ToNative();
            // The search slot starts one width plus margin to the right. Example: a step at X 100
            // with width 120 searches from X 270.
            r.X += newStep.Width + DefaultMargin;

            var stepToMove = newStep.Flow.GetStepsInBounds(r.ToModel(), true).FirstOrDefault();
            while (stepToMove != null)
            {
                // Each found step moves back one slot, and the search slot advances one slot, so
                // consecutive steps close up in order. The loop stops at the first empty slot.
                stepToMove.X = stepToMove.X - newStep.Width - DefaultMargin;

                r.X += newStep.Width + DefaultMargin;
                stepToMove = newStep.Flow.GetStepsInBounds(r.ToModel(), true).FirstOrDefault(s => s != stepToMove);
            }
        }
    }
}
