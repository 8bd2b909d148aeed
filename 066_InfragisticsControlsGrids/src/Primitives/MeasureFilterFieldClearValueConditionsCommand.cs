/*
 * Command that clears all value conditions on the MeasureFilterFieldControl passed as parameter.
 * It then marks the command source handled and runs the base execution.
 */
namespace Infragistics.Controls.Grids.Primitives
{
	public class MeasureFilterFieldClearValueConditionsCommand : CommandBase
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}
		public override void Execute(object parameter)
		{
			MeasureFilterFieldControl measureFilterFieldControl = parameter as MeasureFilterFieldControl;
			if (measureFilterFieldControl != null)
			{
				measureFilterFieldControl.ClearValueConditions();
			}
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
