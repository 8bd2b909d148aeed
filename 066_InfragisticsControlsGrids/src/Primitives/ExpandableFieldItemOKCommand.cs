/*
 * Command that confirms an expandable field item's edits by calling its OK. Filter items allow
 * this only when at least one member is not deselected. Measure filter items allow it only when
 * there are no hierarchies without totals. Anything else is always allowed.
 */
using Infragistics.Olap;
using Infragistics.Olap.Data;
using System.Windows;
using System.Windows.Controls;
namespace Infragistics.Controls.Grids.Primitives
{
	public class ExpandableFieldItemOKCommand : CommandBase
	{
		public override bool CanExecute(object parameter)
		{
			// FilterFieldItemControl and AdvancedFilterFieldItemControl are treated alike through
			// their shared ContentControl base.
			ContentControl contentControl = parameter as FilterFieldItemControl;
			if (contentControl == null)
			{
				contentControl = (parameter as AdvancedFilterFieldItemControl);
			}
			if (contentControl != null)
			{
				IFilterViewModel filterViewModel = contentControl.Content as IFilterViewModel;
				if (filterViewModel != null && filterViewModel.FilterMembers != null)
				{
					bool result = false;
					foreach (IFilterMember current in filterViewModel.FilterMembers)
					{
						bool? isSelected = current.IsSelected;
						// isSelected != false holds for both true and null. So members false,
						// null, false give true, all false give false, and an empty member list
						// gives false.
						if (isSelected != false)
						{
							result = true;
							break;
						}
					}
					return result;
				}
			}
			else
			{
				MeasureFilterFieldItemControl measureFilterFieldItemControl = parameter as MeasureFilterFieldItemControl;
				if (measureFilterFieldItemControl != null)
				{
					IMeasureViewModel measureViewModel = measureFilterFieldItemControl.Content as IMeasureViewModel;
					if (measureViewModel != null && measureViewModel.FilterableMeasureViewModel != null)
					{
						return !measureViewModel.FilterableMeasureViewModel.HasHierarchiesWithoutTotals;
					}
				}
			}
			// Reached for any other parameter, missing view models or a null FilterMembers list;
			// in those cases OK stays enabled.
			return true;
		}
		public override void Execute(object parameter)
		{
			ExpandableFieldItemControl expandableFieldItemControl = parameter as ExpandableFieldItemControl;
			if (expandableFieldItemControl != null)
			{
				expandableFieldItemControl.OK();
			}
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
