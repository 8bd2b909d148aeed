/*
 * Command that removes ConditionToRemove, captured when the command source resolves it, from the
 * AdvancedFilterFieldControl passed as parameter. If either is missing nothing is removed, but the
 * source is still marked handled.
 */
using Infragistics.Olap;
namespace Infragistics.Controls.Grids.Primitives
{
	public class AdvancedFilterFieldRemoveLabelConditionCommand : CommandBase
	{
		public ILabelConditionViewModel ConditionToRemove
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
			AdvancedFilterFieldControl advancedFilterFieldControl = parameter as AdvancedFilterFieldControl;
			if (advancedFilterFieldControl != null && this.ConditionToRemove != null)
			{
				advancedFilterFieldControl.RemoveLabelCondition(this.ConditionToRemove);
			}
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
