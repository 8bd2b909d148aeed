/*
 * Lets the designer insert and remove grid rows and change a row's height. GetEditorActions always
 * returns both the insert and the remove action. Unlike the header cell peer, it offers removal
 * even when only one row exists. Each action runs inside a transaction and then moves the cell
 * editor to a row that still exists, or to the header row if none are left. Resizing passes only
 * vertical changes to GridExtensions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class GridRowDesignPeer : IPropertyEditorPeer, IResizePeer
    {
        private readonly GridRow _row;
        private readonly IDesignManagerHelper _helper;
        private ICellEditorServices _cellEditorServices;

        public GridRowDesignPeer(GridRow row, IDesignManagerHelper helper)
        {
            _row = row;
            _helper = helper;
        }

        private ICellEditorServices CellEditorServices
        {
            // The service is fetched from the helper on first use and cached. A null result leads
            // to a new lookup on the next access.
            get { return this._cellEditorServices ?? (this._cellEditorServices = this._helper.GetService<ICellEditorServices>()); }
        }

        IList<IEditorAction> IPropertyEditorPeer.GetEditorActions()
        {
            // Both actions get the same service instance, fetched here if it was not fetched
            // already.
            return new IEditorAction[]
            {
                new InsertRowEditorAction(this._helper, this.CellEditorServices),
                new RemoveRowEditorAction(this._helper, this.CellEditorServices)
            };
        }

        IEnumerable<Infragistics.Models.PropertyEditor.IEditableProperty> IPropertyEditorPeer.GetEditableProperties() { return null; }

        #region Actions

        /// <summary>
        /// Removes the row it acts on, then picks a surviving row or the header row for the
        /// selection.
        /// </summary>
        private class RemoveRowEditorAction : EditorAction<GridRow>
        {
            private readonly ICellEditorServices _cellEditorServices;

            public RemoveRowEditorAction(IDesignManagerHelper helper, ICellEditorServices cellEditorServices) : base(helper)
            {
                this._cellEditorServices = cellEditorServices;
                this.Description = SR.GridRowRemoveRowDescription;
                this.Tooltip = SR.GridRowRemoveRowToolTip;
                this.SecondaryText = Infragistics.Prototypes.Extensions.EnvironmentHelper.IsMac
                    ? SR.RemoveItemNoSwapActionSecondaryTextMac
                    : SR.RemoveItemNoSwapActionSecondaryText;
            }

            public override void Execute(bool insideTransaction)
            {
                this.Helper.ExecuteTransaction(SR.TransactionAddRow, () =>
                {
                    var grid = this.Model.Grid;
                    // The index is read before removal. Afterwards it points at the row that
                    // followed the removed one.
                    var index = this.Model.Index;
                    GridExtensions.RemoveRow(grid, index);
                    // Once the last data row is gone, no index is valid in Rows, so the selection
                    // falls back to the header row.
                    if (grid.Rows.Count == 0)
                    {
                        this._cellEditorServices.MoveTo(grid.HeaderRow);
                    }
                    else
                    {
                        // Example: with three rows, removing index 2 leaves two and selects row 1.
                        // Removing index 1 selects the new row 1, which was the third row before.
                        this._cellEditorServices.MoveTo(grid.Rows[index == grid.Rows.Count ? index - 1 : index]);
                    }
                });
            }
        }

        /// <summary>
        /// Inserts a row directly below the current one and selects it.
        /// </summary>
        private class InsertRowEditorAction : EditorAction<GridRow>
        {
            private readonly ICellEditorServices _cellEditorServices;
            
            public InsertRowEditorAction(IDesignManagerHelper helper, ICellEditorServices cellEditorServices) : base(helper)
            {
                this._cellEditorServices = cellEditorServices;
                this.Description = SR.GridRowInsertRowDescription;
                this.Tooltip = SR.GridRowInsertRowToolTip;
            }

            public override void Execute(bool insideTransaction)
            {
                this.Helper.ExecuteTransaction(SR.TransactionAddRow, () =>
                {
                    var grid = this.Model.Grid;
                    var index = this.Model.Index;
                    // Example: acting on row 0 inserts at index 1, and the editor then moves to
                    // Rows[1], the new row.
                    GridExtensions.InsertRow(grid, index + 1);
                    this._cellEditorServices.MoveTo(grid.Rows[index + 1]);
                });
            }
        }
        #endregion

        void IResizePeer.Reset() { }

        Bounds IResizePeer.GetBounds() { return BoundsHelper.GetBounds(_row); }

        void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            // Only the height is handled here. Column widths are never touched by a row resize.
            GridExtensions.TryResizeVertically(_helper, _row, oldBounds, newBounds);
        }
    }
}
