/*
 * Reports the progress of one stage of work to a ProgressHandler as a percentage of completed
 * steps. It can also switch to a new stage with an indeterminate report.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    public class DiscreteStageProgressTracker<TStage> : IDiscreteProgressTracker
    {
        readonly ProgressHandler<TStage> _handler;

        public DiscreteStageProgressTracker(ProgressHandler<TStage> handler, TStage stage, int requiredSteps)
        {
            _handler = handler;
            Stage = stage;
            RequiredSteps = requiredSteps;
            // Construction itself reports 0 percent for the starting stage.
            _handler.Progressed(Stage, 0d);
        }

        public TStage Stage { get; set; }

        public int RequiredSteps { get; set; }

        public int CurrentSteps { get; set; }

        public void StepCompleted(int steps = 1)
        {
            CurrentSteps += steps;
            // Example: with RequiredSteps 4, two default calls give 2 * 100 / 4 = 50. The result
            // is not clamped, so overshooting reports more than 100. A RequiredSteps of zero gives
            // infinity or NaN from the double division.
            _handler.Progressed(Stage, CurrentSteps * 100d / RequiredSteps);
        }

        public void SetProgress(int currentSteps, int requiredSteps)
        {
            CurrentSteps = currentSteps;
            RequiredSteps = requiredSteps;
            _handler.Progressed(Stage, CurrentSteps * 100d / RequiredSteps);
        }

        public void Indeterminate(TStage stage)
        {
            Stage = stage;
            // Only the stage changes. The step counts are kept, and later StepCompleted calls
            // report under the new stage.
            _handler.Progressed(Stage);
        }
    }
}
