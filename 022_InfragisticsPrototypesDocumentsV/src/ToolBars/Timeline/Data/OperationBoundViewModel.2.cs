/*
 * Timeline view model that takes its start, duration and description from one model operation when
 * it is bound.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
    public class OperationBoundViewModel : OperationViewModel
    {
        public OperationBoundViewModel(AnimationGroupViewModel animationGroup, Model.Views.Operations.Operation operation)
        {
            Operation = operation;
            AnimationGroup = animationGroup;
        }

        protected override void OnBind()
        {
            base.OnBind();
            UpdateModel();
        }

        /// <summary>
        /// Copies a snapshot; later changes to the Operation appear only after the next OnBind.
        /// </summary>
        private void UpdateModel()
        {
            Start = Operation.StartTimeMilliseconds;
            Description = Operation.Description;
            Duration = Operation.Duration;
        }
    }
}
