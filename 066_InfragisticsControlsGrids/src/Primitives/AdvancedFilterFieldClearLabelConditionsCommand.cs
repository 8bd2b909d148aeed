/*
 * Command that clears all label conditions on the AdvancedFilterFieldControl passed as parameter.
 * It then marks the command source handled and runs the base execution.
 */
namespace Infragistics.Controls.Grids.Primitives
{
	public class AdvancedFilterFieldClearLabelConditionsCommand : CommandBase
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
				advancedFilterFieldControl.ClearLabelConditions();
			}
			// Handled is set even when no control was supplied.
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
