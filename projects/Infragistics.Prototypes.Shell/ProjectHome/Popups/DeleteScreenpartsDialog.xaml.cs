/*
 * Confirms deleting screen parts that other documents still link to, listing them from a reference
 * count result, and reports the choice to a callback. Only one dialog exists at a time: ShowDialog
 * does nothing while the static open flag is set, and OnClosed clears it. Delete and Cancel each
 * close the window first, then pass their result to the callback stored by the last accepted
 * ShowDialog call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    public partial class DeleteScreenpartsDialog : ExtendedChildWindow
    {
        private static Action<DeleteScreenpartsResult> _Callback;
        private static bool _IsInstanceOpen;

        public DeleteScreenpartsDialog()
        {
            InitializeComponent();
        }

        public static void ShowDialog(ReferenceCountResult result, Action<DeleteScreenpartsResult> callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;

                var dialog = new DeleteScreenpartsDialog()
                                 {
                                     DataContext = new ScreenpartsListViewModel(result.Result)
                                 };
                dialog.Show();
                _Callback = callback;
            }
        }
        protected override void OnClosed(EventArgs e)
        {
            _IsInstanceOpen = false;
        }
        private void OnDelete(object sender, RoutedEventArgs e)
        {
            this.Close();
            _Callback(DeleteScreenpartsResult.DeleteAllScreenparts);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.Close();
            _Callback(DeleteScreenpartsResult.Canceled);
        }
    }
}
