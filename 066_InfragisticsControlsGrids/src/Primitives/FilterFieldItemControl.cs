/*
 * Expandable field item for a plain filter whose content is an IFilterViewModel. While expanded it
 * listens for selection changes and rechecks the OK command each time. OK commits the filter,
 * clears a XamPivotGrid owner's hidden rows and columns, and refreshes the data source unless
 * layout updates are deferred. Cancel rolls back uncommitted changes.
 */
using Infragistics.Olap;
using System;
using System.Windows;
using System.Windows.Controls;
namespace Infragistics.Controls.Grids.Primitives
{
	public class FilterFieldItemControl : ExpandableFieldItemControl
	{
		public FilterFieldItemControl()
		{
			base.DefaultStyleKey = typeof(FilterFieldItemControl);
		}
		protected override void OnIsExpandedChanged()
		{
			IFilterViewModel filterViewModel = base.Content as IFilterViewModel;
			if (filterViewModel != null)
			{
				if (base.IsExpanded)
				{
					filterViewModel.SelectionChanged += new EventHandler<EventArgs>(this.FilterViewModel_SelectionChanged);
				}
				else
				{
					filterViewModel.SelectionChanged -= new EventHandler<EventArgs>(this.FilterViewModel_SelectionChanged);
				}
				// Notified on both expand and collapse so that OK buttons managed by the command
				// source manager recheck CanExecute.
				CommandSourceManager.NotifyCanExecuteChanged(typeof(ExpandableFieldItemOKCommand));
			}
			base.OnIsExpandedChanged();
		}
		private void FilterViewModel_SelectionChanged(object sender, EventArgs e)
		{
			CommandSourceManager.NotifyCanExecuteChanged(typeof(ExpandableFieldItemOKCommand));
		}
		public override void OK()
		{
			FilterViewModelBase filterViewModelBase = base.Content as FilterViewModelBase;
			if (filterViewModelBase != null)
			{
				filterViewModelBase.CommitChanges();
				filterViewModelBase.IsDirty = true;
			}
			// Owner is dereferenced here and again for the data source without a check, so it must
			// be set when OK runs.
			XamPivotGrid xamPivotGrid = base.Owner.PivotViewModel as XamPivotGrid;
			if (xamPivotGrid != null)
			{
				xamPivotGrid.GridLayout.HiddenColumns.Clear();
				xamPivotGrid.GridLayout.HiddenRows.Clear();
			}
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
	}
}
