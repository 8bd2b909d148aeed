using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Shell.Shares;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// The sign-in state and sign-in form of a UserLoginViewModel (the data context).
    /// </summary>
    public partial class UserLogin : UserControl
    {
        public UserLogin()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A password box's text can't be bound: the sign-in form's password goes to its view model here.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var signIn = ((FrameworkElement)sender).DataContext as SignInViewModel;
            if (signIn != null)
            {
                signIn.Password = ((PasswordBox)sender).Password;
            }
        }
    }
}
