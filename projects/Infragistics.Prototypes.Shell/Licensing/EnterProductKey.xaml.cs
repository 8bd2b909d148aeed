/*
 * Product key entry panel whose dismiss handler hides the key dialog by clearing
 * EnterProductKeyDialogVisible on its LicensingViewModel.
 */
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public partial class EnterProductKey : UserControl
    {
        public EnterProductKey()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a LicensingViewModel; the direct cast throws otherwise.
        /// </summary>
        private void OnDismissPanel(object sender, DismissEventArgs e)
        {
            LicensingViewModel viewModel = (LicensingViewModel)this.DataContext;
            viewModel.EnterProductKeyDialogVisible = false;
        }
    }
}
