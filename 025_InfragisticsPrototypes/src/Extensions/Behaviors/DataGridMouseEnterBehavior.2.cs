/*
 * Re-raises the MouseEnter of each row a DataGrid shows through a single MouseEnter event on the
 * behavior. A listener can then react to the pointer entering any row without hooking the rows
 * itself. Rows are hooked as the grid loads them and unhooked as it unloads them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class DataGridMouseEnterBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.LoadingRow += OnLoadingRow;
            AssociatedObject.UnloadingRow += OnUnloadingRow;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.LoadingRow -= OnLoadingRow;
            AssociatedObject.UnloadingRow -= OnUnloadingRow;
        }

        /// <summary>
        /// Pairs with OnUnloadingRow. The grid may reuse a row object, and unhooking on unload
        /// keeps one handler per shown row.
        /// </summary>
        private void OnLoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseEnter += HandleMouseEnter;
        }

        private void OnUnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseEnter -= HandleMouseEnter;
        }

        event EventHandler<MouseEventArgs> _mouseEnter;
        public event EventHandler<MouseEventArgs> MouseEnter
        {
            add { _mouseEnter += value; }
            remove { _mouseEnter -= value; }
        }

        private void HandleMouseEnter(object sender, MouseEventArgs mouseEventArgs)
        {
            if (_mouseEnter != null)
            {
                _mouseEnter(sender, mouseEventArgs);
            }
        }
    }
}
