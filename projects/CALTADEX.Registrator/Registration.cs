/*
 * Registration form bound to a RegistrationData object whose fields are checked by rules added in
 * PrepareValidation. Register enables the submit-only rules and focuses the first reported error
 * if any rule fails; otherwise it sends a RegisterRequest and writes the server's in-use flags
 * back into the data. Typing a login also asks the server whether that login is taken. On success
 * the page is replaced by ActivationNotice, and the data is cleared with validation off.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using CALTADEX.GUI;
using CALTADEX.Data;
using System.Windows;
using CALTADEX.Communication;

namespace CALTADEX.Registrator
{
	public partial class Registration : Page
	{
		/// <summary>
		/// Public so Login can seed the login and password before the page is shown; it becomes the
		/// DataContext once the page has loaded.
		/// </summary>
		public RegistrationData Data = new RegistrationData();

		/// <summary>
		/// While LoginValid is false, each login edit is pushed into the data at once, so the error
		/// is re-evaluated as the user types.
		/// </summary>
		bool LoginValid = true;
		bool DomainValid = true;

		public Registration()
		{
			InitializeComponent();

			cbTestRegistration.Visibility = Visibility.Collapsed;
			// The test-registration box appears only when served from localhost, and when checked
			// the request carries a service command.
			if (Application.Current.Host.Source.Host == "localhost")
			{
				cbTestRegistration.Visibility = Visibility.Visible;
			}

			Loaded += (Sender, Args) =>
			{
				Data.PrepareValidation();
				DataContext = Data;
			};
		}

		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
		}

		private void Register()
		{
			// DoTotalCheck turns on the submit-only rules (minimum password length and
			// confirmation match) and is reset right after HasErrors is read in both branches.
			Data.DoTotalCheck = true;

			// Validate
			if (Data.HasErrors)
			{
				Data.DoTotalCheck = false;

				LoginValid = Data.PropertyValid("Login");
				DomainValid = Data.PropertyValid("Domain");

				ErrorsSummary.Errors[0].Sources[0].Control.Focus();
			}
			else
			{
				Data.DoTotalCheck = false;

				RegBox.Waiting = true;

				RegisterRequest Rq = new RegisterRequest();
				// The login is sent trimmed and lower-cased; only login and password are set on
				// the new client.
				Rq.NewClient = new Client { Login = txtLogin.Text.Trim().ToLower(), Password = txtPassword.Password.Trim() };
				if (cbTestRegistration.IsChecked == true)
				{
					Rq.ServiceCmd = "test acc";
				}

				Rq.Send((Response, Exception) =>
				{
					Dispatcher.BeginInvoke(() =>
					{
						RegBox.Waiting = false;

						if (Exception != null)
						{
							Desktop.ShowException(this, Exception, () => { });
						}
						else
						{
							if (Response.LoginInUse)
							{
								Data.LoginInUse = true;
								LoginValid = false;
							}
							if (Response.DomainInUse)
							{
								Data.DomainInUse = true;
								DomainValid = false;
							}

							// HasErrors is read again because a LoginInUse flag set just above
							// makes the Login in-use rule fail.
							if (Data.HasErrors)
							{
								ErrorsSummary.Errors[0].Sources[0].Control.Focus();
							}
							else
							{
								ActivationNotice NewPage = new ActivationNotice();

								(Application.Current.RootVisual as Panel).Children.Clear();
								(Application.Current.RootVisual as Panel).Children.Add(NewPage);

								// Validation is off during Clear so the emptied fields raise no
								// required-field errors.
								Data.ValidationEnabled = false;
								Data.Clear();
								Data.ValidationEnabled = true;
							}
						}
					});
				});
			}
		}

		private void btnRegister_Click(object sender, RoutedEventArgs e)
		{
			Register();
		}

		private void txtLogin_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!LoginValid)
			{
				txtLogin.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			}

			CheckLoginRequest Rq = new CheckLoginRequest();
			Rq.Login = txtLogin.Text;
			Rq.Send((Response, Exception) =>
			{
				if (Response == null) return;

				Dispatcher.BeginInvoke(() =>
				{
					// Replies for text that has since changed are dropped, so only the current
					// login can be flagged as taken.
					if (txtLogin.Text != Response.Login) return;

					if (Response.LoginInUse)
					{
						LoginValid = false;
						Data.LoginInUse = true;
						Data.ValidateProperty("Login");
					}

				});
			});
		}

		private void txtLogin_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				// Enter moves focus on only when the pushed login passes all its rules.
				txtLogin.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				LoginValid = Data.PropertyValid("Login");
				if (LoginValid)
				{
					ControlHelper.TabNext(txtLogin);
				}
			}
		}

		private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
		{
			txtPassword.GetBindingExpression(PasswordBox.PasswordProperty).UpdateSource();
		}

		private void txtPassword_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				txtPassword.GetBindingExpression(PasswordBox.PasswordProperty).UpdateSource();
				if (Data.PropertyValid("Password"))
				{
					ControlHelper.TabNext(txtPassword);
				}
			}
		}

		private void txtPasswordConfirmation_PasswordChanged(object sender, RoutedEventArgs e)
		{
			txtPasswordConfirmation.GetBindingExpression(PasswordBox.PasswordProperty).UpdateSource();
		}

		private void txtPasswordConfirmation_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				txtPasswordConfirmation.GetBindingExpression(PasswordBox.PasswordProperty).UpdateSource();
				if (Data.PropertyValid("PasswordConfirmation"))
				{
					ControlHelper.TabNext(txtPasswordConfirmation);
				}
			}
		}
	}

	/// <summary>
	/// Changing Login or Domain clears its in-use flag, so a server rejection applies only to the
	/// value that was rejected.
	/// </summary>
	public class RegistrationData : ValidableObject
	{
		[Display(Name = "E-mail:")]
		public string Login
		{
			get { return _Login; }
			set
			{
				if (_Login != value)
				{
					LoginInUse = false;
				}
				_Login = value;
				NotifyPropertyChanged("Login");
			}
		}
		private string _Login = "";
		private static Regex EmailRegex = new Regex(@"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?");

		[Display(Name = "Пароль:")]
		public string Password
		{
			get { return _Password; }
			set { _Password = value; NotifyPropertyChanged("Password"); }
		}
		private string _Password = "";
		private static Regex PasswordRegex = new Regex(@"[A-Za-z0-9_]*");

		[Display(Name = "Подтверждение пароля:")]
		public string PasswordConfirmation
		{
			get { return _PasswordConfirmation; }
			set { _PasswordConfirmation = value; NotifyPropertyChanged("PasswordConfirmation"); }
		}
		private string _PasswordConfirmation = "";

		[Display(Name = "Домен:")]
		public string Domain
		{
			get { return _Domain; }
			set
			{
				if (_Domain != value)
				{
					DomainInUse = false;
				}
				_Domain = value;
				NotifyPropertyChanged("Domain");
			}
		}
		private string _Domain = "";
		private static Regex DomainRegex = new Regex(@"[a-z0-9]*");

		[Display(Name = "Код приглашения:")]
		public string Invite
		{
			get { return _Invite; }
			set { _Invite = value; NotifyPropertyChanged("Invite"); }
		}
		private string _Invite = "";

		public void Clear()
		{
			Login = "";
			Password = "";
			PasswordConfirmation = "";
			Domain = "";
			Invite = "";
		}

		public bool DoTotalCheck = false;
		public bool LoginInUse = false;
		public bool DomainInUse = false;

		public override void PrepareValidation()
		{
			base.PrepareValidation();

			// Login
			AddValidationRule("Login", () => { if (LoginInUse) return "E-mail занят"; else return null; });
			AddValidationRule("Login", () => { if (Login.Trim().Length == 0) return "Не заполнен е-mail"; else return null; });
			AddValidationRule("Login", () => { if (Login.Length > 100) return "E-mail слишком длинный"; else return null; });
			AddValidationRule("Login", () => { if (EmailRegex.Match(Login.ToLower()).Length != Login.Length) return "Введенный e-mail не является корректным"; else return null; });

			// Password
			AddValidationRule("Password", () => { if (Password.Length > 50) return "Пароль слишком длинный"; else return null; });
			// Applies only on submit, so a short password is not flagged while typing.
			AddValidationRule("Password", () => { if (DoTotalCheck && Password.Length < 3) return "Пароль слишком короткий"; else return null; });
			AddValidationRule("Password", () => {
				// [A-Za-z0-9_]* matches from position 0, so for ab-c the match is ab, length 2 of
				// 4, and the rule fails.
				if (Password.Length == 0) return null;
				else
					if (PasswordRegex.Match(Password).Length != Password.Length) return "Пароль содержит недопустимые символы"; else return null;
			});

			// Confirmation
			AddValidationRule("PasswordConfirmation", () => {
				if (PasswordConfirmation.Length == 0) return null;
				else
					if (PasswordRegex.Match(PasswordConfirmation).Length != PasswordConfirmation.Length) return "Подтверждение пароля содержит недопустимые символы"; else return null;
			});
			// The mismatch check also waits for submit, so a half-typed confirmation shows no
			// error.
			AddValidationRule("PasswordConfirmation", () => { if (DoTotalCheck && Password != PasswordConfirmation) return "Подтверждение и пароль не совпадают"; else return null; });
		}
	}
}
