/*
 * Command that asks the AdvancedFilterFieldControl passed as parameter to add a label condition.
 * It then marks its command source handled and runs the base execution.
 */
namespace Infragistics.Controls.Grids.Primitives
{
	public class AdvancedFilterFieldAddLabelConditionCommand : CommandBase
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}
		public override void Execute(object parameter)
		{
			AdvancedFilterFieldControl advancedFilterFieldControl = parameter as AdvancedFilterFieldControl;
			if (advancedFilterFieldControl != null)
			{
				advancedFilterFieldControl.AddLabelCondition();
			}
			// This runs even when the parameter is not an AdvancedFilterFieldControl, so the event
			// is handled either way.
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
