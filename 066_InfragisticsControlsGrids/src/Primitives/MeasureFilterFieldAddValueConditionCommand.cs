/*
 * Command that asks the MeasureFilterFieldControl passed as parameter to add a value condition. It
 * then marks the command source handled and runs the base execution.
 */
namespace Infragistics.Controls.Grids.Primitives
{
	public class MeasureFilterFieldAddValueConditionCommand : CommandBase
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
				measureFilterFieldControl.AddValueCondition();
			}
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
