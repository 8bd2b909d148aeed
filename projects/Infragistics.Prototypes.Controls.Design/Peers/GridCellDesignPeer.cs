/*
 * Lets the designer resize a single grid cell by turning one drag into row and column size
 * changes. GetBounds reads the cell model's bounds. Resize passes the old and new bounds to
 * GridExtensions, first for the cell's row and then for its column. Reset does nothing.
 */
using System.Windows;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class GridCellDesignPeer : IResizePeer
    {
        private readonly GridCell _cell;
        private readonly IDesignManagerHelper _helper;

        public GridCellDesignPeer(GridCell cell, IDesignManagerHelper helper)
        {
            _cell = cell;
            _helper = helper;
        }

        protected GridCell Cell { get { return _cell; } }
        protected IDesignManagerHelper Helper { get { return _helper; } }

        void IResizePeer.Reset() { }

        Bounds IResizePeer.GetBounds() { return BoundsHelper.GetBounds(_cell); }

        void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            // Both calls receive the same old and new bounds; each call looks at its own row or
            // column, so one drag can change the height and the width.
            GridExtensions.TryResizeVertically(_helper, _cell.Row, oldBounds, newBounds);
            GridExtensions.TryResizeHorizontally(_helper, _cell.Column, oldBounds, newBounds);
        }
    }
}
