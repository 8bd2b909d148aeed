/*
 * Activates an account from a GUID in the page's query string. On load it sends a LoginRequest
 * carrying only that id. It reports an error when the id is malformed, the call fails or the
 * returned API key is empty, and otherwise passes the login, key and client id to
 * RegistratorCache.Current.OnEnter.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.GUI;
using CALTADEX.Communication;
using System.Windows.Browser;
using System.ComponentModel.DataAnnotations;

namespace CALTADEX.Registrator
{
	public partial class Activation : Page
	{
		public Activation()
		{
			InitializeComponent();

			Loaded += new RoutedEventHandler(Activation_Loaded);
		}
		void Activation_Loaded(object sender, RoutedEventArgs e)
		{
			LoginBox.Waiting = true;

			LoginRequest Rq = new LoginRequest();
			// The page is shown only when the "activate" query parameter is present; a value that
			// is not a GUID fails the activation without a request.
			if (!Guid.TryParse(HtmlPage.Document.QueryString["activate"], out Rq.ActivationId))
			{
				LoginBox.Waiting = false;
				Desktop.ShowException(this, new Exception("Не удалось активировать учетную запись."), () => { });
				return;
			}
			Rq.ExceptionsPanel = this;
			Rq.Send((Response, Ex) =>
			{
				// The send callback may run off the UI thread, so every control update is
				// marshalled through the dispatcher.
				Dispatcher.BeginInvoke(() =>
				{
					LoginBox.Waiting = false;

					if (Ex != null)
					{
						Desktop.ShowException(this, Ex, () => { });
					}
					else if (Response.APIKey.Equals(Guid.Empty))
					{
						// A response whose API key is Guid.Empty counts as a rejected activation
						// and gets the same message as a malformed id.
						Desktop.ShowException(this, new Exception("Не удалось активировать учетную запись."), () => { });
					}
					else
					{
                        // The login name comes from the response because this request sends no
                        // login.
                        if (RegistratorCache.Current.OnEnter != null)
                        {
                            RegistratorCache.Current.OnEnter(Response.Login, Response.APIKey, Response.ClientId);
                        }
					}
				});
			});
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
		}
	}
}
