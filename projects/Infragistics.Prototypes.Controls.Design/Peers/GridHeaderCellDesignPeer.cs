/*
 * Gives a grid header cell two editor actions: insert a column after the current one, and remove
 * the current column. Each action changes the grid inside a named transaction through the helper.
 * It then moves the cell editor's selection to a header cell that still exists. The state and cell
 * editor services are fetched from the helper on first use and cached. No editable properties are
 * provided.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Controls.Design.Services;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class GridHeaderCellDesignPeer : GridCellDesignPeer, IPropertyEditorPeer
    {
        private IStateEditorServices _stateEditorServices;
        private ICellEditorServices _cellEditorServices;

        public GridHeaderCellDesignPeer(Model.Views.Controls.GridCell cell, IDesignManagerHelper helper) : base(cell, helper)
        {
        }

        private IStateEditorServices StateEditorServices
        {
            // The service is looked up on first access and stored. A null result is stored as
            // null, so the lookup runs again on the next access.
            get { return _stateEditorServices ?? (_stateEditorServices = this.Helper.GetService<IStateEditorServices>()); }
        }

        private ICellEditorServices CellEditorServices
        {
            get { return _cellEditorServices ?? (_cellEditorServices = this.Helper.GetService<ICellEditorServices>()); }
        }

        IList<IEditorAction> IPropertyEditorPeer.GetEditorActions()
        {
            List<IEditorAction> editorActions = new List<IEditorAction>();
            editorActions.Add(new InsertColumnAction(this.Helper, this.CellEditorServices));
            // Removal is offered only while at least two columns remain, so this menu never
            // removes the grid's last column.
            if (this.Cell.Grid.Columns.Count > 1)
            {
                editorActions.Add(new RemoveColumnAction(this.Helper, this.CellEditorServices));
            }
            return editorActions;
        }

        IEnumerable<Infragistics.Models.PropertyEditor.IEditableProperty> IPropertyEditorPeer.GetEditableProperties() { return null; }

        #region Actions

        /// <summary>
        /// Removes the column of the header cell it acts on. Selection then stays at the same
        /// position, or steps back one position if that column was the last.
        /// </summary>
        private class RemoveColumnAction : EditorAction<Model.Views.Controls.GridHeaderCell>
        {
            private readonly ICellEditorServices _cellEditorServices;

            public RemoveColumnAction(IDesignManagerHelper helper, ICellEditorServices cellEditorServices)
                : base(helper)
            {
                this._cellEditorServices = cellEditorServices;
                this.Description = SR.GridHeaderCellRemoveColumnDescription;
                this.Tooltip = SR.GridHeaderCellRemoveColumnToolTip;
                this.SecondaryText = Infragistics.Prototypes.Extensions.EnvironmentHelper.IsMac
                    ? SR.RemoveItemNoSwapActionSecondaryTextMac
                    : SR.RemoveItemNoSwapActionSecondaryText;
            }

            public override void Execute(bool insideTransaction)
            {
                this.Helper.ExecuteTransaction(SR.TransactionRemoveColumn, () =>
                {
                    var grid = this.Model.Grid;
                    // The index is read before removal. Afterwards the same index points at the
                    // column that followed the removed one.
                    var index = this.Model.Column.Index;
                    GridExtensions.RemoveColumn(grid, index);
                    // If the removed column was the last one, the index now equals the column
                    // count. Example: with three columns, removing index 2 leaves two and selects
                    // header cell 1. Removing index 0 selects header cell 0, which was the second
                    // column before.
                    this._cellEditorServices.MoveTo(
                        grid.HeaderRow.Cells[index == grid.Columns.Count ? index - 1 : index]);
                });
            }
        }

        /// <summary>
        /// Inserts a new column to the right of the header cell's column and selects its header
        /// cell.
        /// </summary>
        private class InsertColumnAction : EditorAction<Model.Views.Controls.GridHeaderCell>
        {
            private readonly ICellEditorServices _cellEditorServices;
            
            public InsertColumnAction(IDesignManagerHelper helper, ICellEditorServices cellEditorServices) : base(helper)
            {
                this._cellEditorServices = cellEditorServices;
                this.Description = SR.GridHeaderCellInsertColumnDescription;
                this.Tooltip = SR.GridHeaderCellInsertColumnToolTip;
            }

            public override void Execute(bool insideTransaction)
            {
                this.Helper.ExecuteTransaction(SR.TransactionAddColumn, () =>
                {
                    var grid = this.Model.Grid;
                    var index = this.Model.Column.Index;
                    // Example: acting on column 1 inserts at index 2, then moves the editor to
                    // header cell 2, the new column.
                    GridExtensions.InsertColumn(grid, index + 1);
                    this._cellEditorServices.MoveTo(grid.HeaderRow.Cells[index + 1]);
                });
            }
        }
        #endregion
    }
}
