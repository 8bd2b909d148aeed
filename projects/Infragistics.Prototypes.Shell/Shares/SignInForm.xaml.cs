using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.Shares
{
    /// <summary>
    /// The sign-in form of a SignInViewModel (the data context), shown by the share dialog and the sign-in view.
    /// </summary>
    public partial class SignInForm : UserControl
    {
        public SignInForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A password box's text can't be bound: the password goes to the view model here.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var signIn = this.DataContext as SignInViewModel;
            if (signIn != null)
            {
                signIn.Password = ((PasswordBox)sender).Password;
            }
        }
    }
}
