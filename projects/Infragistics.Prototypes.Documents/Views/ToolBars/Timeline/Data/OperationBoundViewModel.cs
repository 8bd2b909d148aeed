/*
 * Timeline row view model for one Operation: when bound, it copies the operation's start time,
 * description and duration into its own display properties.
 */
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
  public class OperationBoundViewModel : OperationViewModel
  {
    public OperationBoundViewModel(AnimationGroupViewModel animationGroup, Operation operation)
    {
      Operation = operation;
      AnimationGroup = animationGroup;
    }

    protected override void OnBind()
    {
      base.OnBind();

      // Values are read only on bind, so later changes to the operation are not shown until the
      // next bind.
      UpdateModel();
    }

    private void UpdateModel()
    {
      Start = Operation.StartTimeMilliseconds;
      Description = Operation.Description;
      Duration = Operation.Duration;
    }
  }
}
