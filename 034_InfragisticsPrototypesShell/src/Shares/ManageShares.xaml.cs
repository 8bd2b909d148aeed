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
        /// The list loads when its view model is bound (OnBind); a dialog that only sets it as content leaves that to its view.
        /// Bind does nothing to one that is already bound.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.NewValue as ManageSharesViewModel;
            if (viewModel != null)
            {
                viewModel.Bind();
            }
        }
    }
}
