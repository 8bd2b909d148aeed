/*
 * Expandable field item for a filter whose content is an IFilterViewModel with advanced
 * conditions. Expanding loads the advanced conditions and subscribes to selection changes so the
 * OK command's availability is rechecked; collapsing unsubscribes. OK applies the advanced
 * conditions, commits the filter, clears a XamPivotGrid owner's hidden rows and columns, and
 * refreshes the data source unless layout updates are deferred. Cancel rolls the filter back.
 */
using Infragistics.Olap;
using System;
using System.Windows;
using System.Windows.Controls;
namespace Infragistics.Controls.Grids.Primitives
{
	public class AdvancedFilterFieldItemControl : ExpandableFieldItemControl
	{
		public AdvancedFilterFieldItemControl()
		{
			base.DefaultStyleKey = typeof(AdvancedFilterFieldItemControl);
		}
		protected override void OnIsExpandedChanged()
		{
			// Conditions are filled only when the item expands, not when it collapses.
			if (base.IsExpanded)
			{
				IFilterViewModel filterViewModel = base.Content as IFilterViewModel;
				if (filterViewModel != null && filterViewModel.AdvancedFilterViewModel != null)
				{
					filterViewModel.AdvancedFilterViewModel.FillConditions();
				}
			}
			IFilterViewModel filterViewModel2 = base.Content as IFilterViewModel;
			if (filterViewModel2 != null)
			{
				if (base.IsExpanded)
				{
					// Each expand adds a handler and each collapse removes one. Removal works
					// because a new delegate to the same method on the same instance compares
					// equal.
					filterViewModel2.SelectionChanged += new EventHandler<EventArgs>(this.FilterViewModel_SelectionChanged);
				}
				else
				{
					filterViewModel2.SelectionChanged -= new EventHandler<EventArgs>(this.FilterViewModel_SelectionChanged);
				}
				// Raised on both expand and collapse, because the OK command's CanExecute depends
				// on the selection of the filter members.
				CommandSourceManager.NotifyCanExecuteChanged(typeof(ExpandableFieldItemOKCommand));
			}
			base.OnIsExpandedChanged();
			base.OnIsExpandedChanged();
		}
		public override void OK()
		{
			FilterViewModelBase filterViewModelBase = base.Content as FilterViewModelBase;
			if (filterViewModelBase != null && filterViewModelBase.AdvancedFilterViewModel != null)
			{
				filterViewModelBase.AdvancedFilterViewModel.ApplyConditions();
			}
			if (filterViewModelBase != null)
			{
				filterViewModelBase.CommitChanges();
				filterViewModelBase.IsDirty = true;
			}
			// Hidden rows and columns are cleared only when the owner's pivot view model is a
			// XamPivotGrid.
			XamPivotGrid xamPivotGrid = base.Owner.PivotViewModel as XamPivotGrid;
			if (xamPivotGrid != null)
			{
				xamPivotGrid.GridLayout.HiddenColumns.Clear();
				xamPivotGrid.GridLayout.HiddenRows.Clear();
			}
			// Owner is dereferenced without a check, so it must be set whenever OK runs.
			IOlapViewModel dataSource = base.Owner.PivotViewModel.DataSource;
			if (dataSource != null && !dataSource.DeferredLayoutUpdate)
			{
				dataSource.RefreshGrid();
			}
			base.OK();
		}
		public override void Cancel()
		{
			IFilterViewModel filterViewModel = base.Content as IFilterViewModel;
			if (filterViewModel != null)
			{
				filterViewModel.RollbackChanges();
			}
			base.Cancel();
		}
		private void FilterViewModel_SelectionChanged(object sender, EventArgs e)
		{
			CommandSourceManager.NotifyCanExecuteChanged(typeof(ExpandableFieldItemOKCommand));
		}
	}
}
