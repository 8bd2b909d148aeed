/*
 * Command that removes ConditionToRemove, captured when the command source resolves it, from the
 * MeasureFilterFieldControl passed as parameter. If either is missing nothing is removed, but the
 * source is still marked handled.
 */
using Infragistics.Olap;
namespace Infragistics.Controls.Grids.Primitives
{
	public class MeasureFilterFieldRemoveValueConditionCommand : CommandBase
	{
		public IValueConditionViewModel ConditionToRemove
		{
			get;
			set;
		}
		public override bool CanExecute(object parameter)
		{
			return true;
		}
		public override void Execute(object parameter)
		{
			MeasureFilterFieldControl measureFilterFieldControl = parameter as MeasureFilterFieldControl;
			if (measureFilterFieldControl != null && this.ConditionToRemove != null)
			{
				measureFilterFieldControl.RemoveValueCondition(this.ConditionToRemove);
			}
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
