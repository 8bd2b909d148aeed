/*
 * Expandable field item for a measure whose content is an IMeasureViewModel with a filterable
 * measure view model. Applying the template decides whether the item can expand, and expanding
 * fills the value conditions. OK applies those conditions and refreshes the data source unless
 * layout updates are deferred. Cancel only runs the base behaviour.
 */
using Infragistics.Olap;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace Infragistics.Controls.Grids.Primitives
{
	public class MeasureFilterFieldItemControl : ExpandableFieldItemControl
	{
		public MeasureFilterFieldItemControl()
		{
			base.DefaultStyleKey = typeof(MeasureFilterFieldItemControl);
		}
		public override void OnApplyTemplate()
		{
			IMeasureViewModel measureViewModel = base.Content as IMeasureViewModel;
			if (measureViewModel != null && measureViewModel.FilterableMeasureViewModel != null)
			{
				// IsExpandable follows the filterable measure's HasHierarchies one way, so the
				// item can expand only while the measure has hierarchies. Without a filterable
				// view model it is fixed to not expandable.
				base.SetBinding(ExpandableFieldItemControl.IsExpandableProperty, new Binding
				{
					Source = measureViewModel.FilterableMeasureViewModel,
					Path = new PropertyPath("HasHierarchies", new object[0]),
					Mode = BindingMode.OneWay
				});
			}
			else
			{
				base.IsExpandable = false;
			}
			base.OnApplyTemplate();
		}
		protected override void OnIsExpandedChanged()
		{
			if (base.IsExpanded)
			{
				IMeasureViewModel measureViewModel = base.Content as IMeasureViewModel;
				if (measureViewModel != null && measureViewModel.FilterableMeasureViewModel != null)
				{
					measureViewModel.FilterableMeasureViewModel.FillConditions();
				}
			}
			// No selection handler is attached here, so this file rechecks the OK command's
			// availability only on expand and collapse.
			CommandSourceManager.NotifyCanExecuteChanged(typeof(ExpandableFieldItemOKCommand));
			base.OnIsExpandedChanged();
		}
		public override void OK()
		{
			IMeasureViewModel measureViewModel = base.Content as IMeasureViewModel;
			if (measureViewModel != null && measureViewModel.FilterableMeasureViewModel != null)
			{
				measureViewModel.FilterableMeasureViewModel.ApplyConditions();
			}
			// Owner is dereferenced without a check, so it must be set when OK runs.
			IOlapViewModel dataSource = base.Owner.PivotViewModel.DataSource;
			if (dataSource != null && !dataSource.DeferredLayoutUpdate)
			{
				dataSource.RefreshGrid();
			}
			base.OK();
		}
		public override void Cancel()
		{
			base.Cancel();
		}
	}
}
