/*
 * Commits or rolls back a calculated item's edits when its pop-up is confirmed or cancelled. On
 * commit it also clears the pivot grid's hidden rows and columns and refreshes the data source,
 * and then the base class collapses the pop-up.
 */
using System.Windows;

using System.Windows.Controls;

using System.Windows.Interop;

using Infragistics.Olap;

using Infragistics.Olap.Data;



namespace Infragistics.Controls.Grids.Primitives

{
	/// <summary>

	/// Represents a control that contains content of a calculated FieldItem.

	/// </summary>

	public class CalculatedFieldItemControl : ExpandableFieldItemControl

	{

		#region Constructor

		public CalculatedFieldItemControl()
		{
			this.DefaultStyleKey = typeof(CalculatedFieldItemControl);
		}

		#endregion // Constructor

		#region Functionality

		public override void OK()
		{
			ICalculatedItemViewModel calculatedItemViewModel = this.Content as ICalculatedItemViewModel;
			if (calculatedItemViewModel != null)
			{
				calculatedItemViewModel.CommitChanges();
			}
			// Hidden columns and rows are cleared only when the owner's view model is the grid
			// itself. Any other view model skips this step.
			XamPivotGrid pivotGrid = this.Owner.PivotViewModel as XamPivotGrid;
			if (pivotGrid != null)
			{
				pivotGrid.GridLayout.HiddenColumns.Clear();
				pivotGrid.GridLayout.HiddenRows.Clear();
			}

			var dataSource = this.Owner.PivotViewModel.DataSource;

			// The refresh is skipped while the data source defers layout updates.
			if (dataSource != null && !dataSource.DeferredLayoutUpdate)
			{
				dataSource.RefreshGrid();
			}

			base.OK();
		}

		public override void Cancel()
		{
			ICalculatedItemViewModel calculatedItemViewModel = this.Content as ICalculatedItemViewModel;
			if (calculatedItemViewModel != null)
			{
				calculatedItemViewModel.RollbackChanges();
			}
			base.Cancel();
		}

		#endregion // Functionality

	}

}
