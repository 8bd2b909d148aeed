using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.Shares
{
    /// <summary>
    /// The shares of a project; the data context is a ManageSharesViewModel.
    /// </summary>
    public partial class ManageShares : UserControl
    {
        public ManageShares()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.OnDataContextChanged;
        }

        /// <summary>
        /// The list loads when its view model is bound (OnBind); a dialog that only sets it as content leaves that to its view,
        /// and the one it leaves (the dialog closed or replaced) is unbound, which drops its sign-in's subscriptions.
        /// Bind and Unbind do nothing to one already in that state.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldViewModel = e.OldValue as ManageSharesViewModel;
            if (oldViewModel != null)
            {
                oldViewModel.Unbind();
            }

            var viewModel = e.NewValue as ManageSharesViewModel;
            if (viewModel != null)
            {
                viewModel.Bind();
            }
        }
    }
}
