using System.Windows.Controls;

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
    }
}
