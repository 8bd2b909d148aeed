/*
 * Shows a connection error dialog bound to a ConnectionErrorDialogViewModel, keeping at most one
 * open through a static flag. ShowDialog sets the flag and shows the window. OnClosed clears the
 * flag and runs the view model's OnClose action at most once per dialog. Unloading drops the
 * DataContext.
 */
namespace Infragistics.Prototypes.Shell.Shares
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Extensions;

    public partial class ConnectionError : ExtendedChildWindow
    {
        /// <summary>
        /// Shared across instances: it is true from ShowDialog until OnClosed, and while it is set,
        /// ShowDialog does nothing.
        /// </summary>
        private static bool _IsInstanceOpen = false;
        /// <summary>
        /// Per-instance guard so OnClose runs no more than once, even if OnClosed fires again.
        /// </summary>
        private bool _closeAlreadyCalled = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionError"/> class.
        /// </summary>
        public ConnectionError()
        {
            this.InitializeComponent();
            this.Unloaded += new RoutedEventHandler(this.ConnectionErrorUnloaded);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public static void ShowDialog(ConnectionErrorDialogViewModel viewModel)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;
                var dialog = new ConnectionError
                    {
                        DataContext = viewModel
                    };
                dialog.Show();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Controls.ChildWindow.Closed" /> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs" /> that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _IsInstanceOpen = false;
            // A DataContext that is null, for example after Unloaded, or of another type skips the
            // action.
            var vm = this.DataContext as ConnectionErrorDialogViewModel;
            if (!_closeAlreadyCalled && vm != null && vm.OnClose != null)
            {
                _closeAlreadyCalled = true;
                vm.OnClose();
            }
        }

        /// <summary>
        /// Closing through the normal path lets OnClosed reset the flag and run OnClose.
        /// </summary>
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ConnectionErrorUnloaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = null;
        }
    }
}
