/*
 * Re-raises the MouseEnter event of each DataGrid row as one MouseEnter event on the behavior. A
 * row handler is added when the grid loads a row and removed when it unloads one, so a recycled
 * row is not subscribed twice.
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
        public event EventHandler<MouseEventArgs> MouseEnter;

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

        private void OnLoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseEnter += HandleMouseEnter;
        }

        private void OnUnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseEnter -= HandleMouseEnter;
        }

        /// <summary>
        /// The sender passed on is the DataGridRow that raised the event. Nothing is raised when no
        /// one has subscribed.
        /// </summary>
        private void HandleMouseEnter(object sender, MouseEventArgs mouseEventArgs)
        {
            if (MouseEnter != null)
            {
                MouseEnter(sender, mouseEventArgs);
            }
        }
    }
}
