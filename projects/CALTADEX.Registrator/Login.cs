/*
 * Main login page: it prefills the form, submits credentials through LoginRequest and passes the
 * result to RegistratorCache.Current.OnEnter. It also offers switching to registration and
 * installing the application out of the browser. DoLogin runs from the login button or from Enter
 * in the password box, and it stores the typed login as LastLogin so the next load restores it.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using CALTADEX.GUI;
using CALTADEX.Communication;
using System.IO.IsolatedStorage;

namespace CALTADEX.Registrator
{
    public partial class Login : Page
    {
        public Login()
        {
            InitializeComponent();
            txtPassword.KeyDown += new KeyEventHandler(txtPassword_KeyDown);
            Loaded += (Sender, Args) =>
            {
                // This runs before the saved login is read, so a stored LastLogin replaces the
                // prefilled login while the prefilled password stays.
                if (Application.Current.Host.Source.Host == "localhost")
                {
                    txtLogin.Text = "demo@demo.example";
                    txtPassword.Password = "<PASSWORD>";
                }

                // Any failure reading the stored setting is swallowed, so the page still loads.
                try
                {
                    string LastLogin = null;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue<string>("LastLogin", out LastLogin))
                    {
                        if (!string.IsNullOrWhiteSpace(LastLogin))
                        {
                            txtLogin.Text = LastLogin;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Install button
                if (Application.Current.InstallState == InstallState.Installed || Application.Current.InstallState == InstallState.Installing)
                {
                    Install.Visibility = System.Windows.Visibility.Collapsed;
                }

                // Focus is queued on the dispatcher so it is applied after the current Loaded
                // handling finishes.
                this.Dispatcher.BeginInvoke(() =>
                {
                    txtPassword.Focus();
                });
            };
        }

        void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                DoLogin();
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            // The typed credentials seed the registration form, and the root panel's children are
            // replaced instead of navigating.
            Registration NewPage = new Registration();
            NewPage.Data.Login = txtLogin.Text;
            NewPage.Data.Password = txtPassword.Password;

            (Application.Current.RootVisual as Panel).Children.Clear();
            (Application.Current.RootVisual as Panel).Children.Add(NewPage);
        }

        private void DoLogin()
        {
            LoginBox.Waiting = true;
            try
            {
                // The untrimmed text is saved, while the request below sends the trimmed login.
                IsolatedStorageSettings.ApplicationSettings["LastLogin"] = txtLogin.Text;
            }
            catch (Exception) { }
            LoginRequest Rq = new LoginRequest();
            Rq.ExceptionsPanel = this;
            Rq.Login = txtLogin.Text.Trim();
            Rq.Password = txtPassword.Password.Trim();
            Rq.Send((Response, Exception) =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    LoginBox.Waiting = false;

                    if (Exception != null)
                    {
                        Desktop.ShowException(this, Exception, () => { });
                    }
                    else
                    {
                        if (Response.APIKey.Equals(Guid.Empty))
                        {
                            Desktop.ShowException(this, new Exception("Неправильный логин или пароль."), () => { });
                        }
                        else
                        {
                            if (RegistratorCache.Current.OnEnter != null)
                            {
                                // The trimmed login from the request, not from the response, is
                                // passed on.
                                RegistratorCache.Current.OnEnter(Rq.Login, Response.APIKey, Response.ClientId);
                            }
                        }
                    }
                });
            });
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            DoLogin();
        }

        private void Install_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from Install is swallowed, so the button gives no feedback on
                // failure.
                Application.Current.Install();
            }
            catch
            { }
        }
    }
}
