/*
 * Command that passes SearchText, read from a TextBox at resolution time, to the filter view model
 * behind an AdvancedFilterFieldControl so that matching filter members get selected.
 */
namespace Infragistics.Controls.Grids.Primitives
{
	public class AdvancedFilterFieldSelectHierarchySubTreeCommand : CommandBase
	{
		public string SearchText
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
			// A null anywhere along the control, view model or filter view model chain skips the
			// selection.
			if (advancedFilterFieldControl != null && advancedFilterFieldControl.ViewModel != null && advancedFilterFieldControl.ViewModel.FilterViewModel != null)
			{
				advancedFilterFieldControl.ViewModel.FilterViewModel.SelectMatchingFilterMembers(this.SearchText);
			}
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
