/*
 * Login form that sends the trimmed login and password in a LoginRequest while a WaitPage overlay
 * is shown. On success it passes the entered login, with the returned API key and client id, to
 * RegistratorCache.Current.OnEnter.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CALTADEX.GUI;
using System.Windows;
using CALTADEX.Communication;

namespace CALTADEX.Registrator
{
	public partial class DomainLogin : Page
	{
		public DomainLogin()
		{
			InitializeComponent();
		}

		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
		}

		private void btnLogin_Click(object sender, RoutedEventArgs e)
		{
			WaitPage.BeginWaiting(this, "Вход в систему...");

			LoginRequest Rq = new LoginRequest();
			Rq.Login = txtLogin.Text.Trim();
			Rq.Password = txtPassword.Password.Trim();
			Rq.Send((Response, Exception) =>
			{
				Dispatcher.BeginInvoke(() =>
				{
					if (Exception != null)
					{
						// On failure the overlay is closed by the callback given to
						// Desktop.ShowException rather than directly.
						Desktop.ShowException(this, Exception, () => { WaitPage.EndWaiting(this); });
					}
					else
					{
						// An empty API key with no exception means the credentials were rejected.
						if (Response.APIKey.Equals(Guid.Empty))
						{
							Desktop.ShowException(this, new Exception("Неправильный логин или пароль."), () => { WaitPage.EndWaiting(this); });
						}
						else
						{
							if (RegistratorCache.Current.OnEnter != null)
							{
								RegistratorCache.Current.OnEnter(Rq.Login, Response.APIKey, Response.ClientId);
							}
						}
                        // After a successful login the overlay is closed only once OnEnter has
                        // returned.
                        WaitPage.EndWaiting(this);
					}
				});
			});
		}
	}
}
