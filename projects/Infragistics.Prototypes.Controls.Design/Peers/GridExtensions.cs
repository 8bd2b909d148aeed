/*
 * Sends grid structure edits and resize requests from the design peers to one shared GridEditor
 * instance. Insert and remove calls pass straight through. The resize calls give the editor a
 * callback that measures any data object through the design helper and turns the rendered
 * rectangle into integer Bounds.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public static class GridExtensions
    {
        /// <summary>
        /// This one editor instance serves every call from every peer.
        /// </summary>
        private static readonly GridEditor _GridEditor = new GridEditor();

        public static void InsertColumn(this Grid grid, int index)
        {
            _GridEditor.InsertColumn(grid, index);
        }

        public static void RemoveColumn(this Grid grid, int index)
        {
            _GridEditor.RemoveColumn(grid, index);
        }

        public static void RemoveRow(this Grid grid, int index)
        {
            _GridEditor.RemoveRow(grid, index);
        }

        public static void InsertRow(this Grid grid, int index)
        {
            _GridEditor.InsertRow(grid, index);
        }

        public static void TryResizeHorizontally(IDesignManagerHelper helper, GridColumn column, Bounds oldBounds, Bounds newBounds)
        {
            // The lambda captures the helper, so the editor can measure whatever objects it needs
            // without knowing about the design helper.
            _GridEditor.TryResizeHorizontally(obj => GetBounds(helper, obj), column, oldBounds, newBounds);
        }

        public static void TryResizeVertically(IDesignManagerHelper helper, GridRow row, Bounds oldBounds, Bounds newBounds)
        {
            _GridEditor.TryResizeVertically(obj => GetBounds(helper, obj), row, oldBounds, newBounds);
        }

        private static Bounds GetBounds(IDesignManagerHelper helper, Infragistics.Models.Data.DataObject obj)
        {
            var rect = helper.GetBounds(obj);
            // Each cast to int truncates toward zero: a rect at 10.7, 5.2 sized 99.9 by 20.5
            // becomes Bounds 10, 5, 99, 20.
            return Bounds.Create((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);
        }
    }
}
