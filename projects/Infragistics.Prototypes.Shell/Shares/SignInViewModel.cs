/*
 * Provides the sign-in form's view model, along with the header view models shown above it. Create
 * fills in the link commands, the prefilled user name, the header and the cancel text. It then
 * wires the SignIn command, which validates input and runs the sign-in through the share operation
 * channel. IsSigningIn, IsSignInFailed and ErrorMessage carry the state of each attempt. The
 * command updates them, and so do the success path and the error callback passed to the channel.
 */
using System;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Share;

namespace Infragistics.Prototypes.Shell.Shares
{
    public class SignInViewModel : ViewModelBase
    {
        string _username;
        string _password;
        bool _signingIn;
        bool _signInFailed;
		bool _focusName;
        string _indigoDesignedUrl;
        string _errorMessage;
        string _cancelButtonText;
		ViewModelBase _headerViewModel;

        public static SignInViewModel Create(ISharingServices sharingServices, ViewModelBase headerViewModel, string cancelButtonText)
        {
            var viewModel = new SignInViewModel();
            // Each link command opens its configured server address through the hyperlink loader
            // when invoked.
            viewModel.OpenIndigoDesigned = new DelegateCommand(() => HyperlinkLoader.Open(AppConfig.ShareServerConfig.ShareServerUrl));
            viewModel.OpenHavingTroubleSigningIn = new DelegateCommand(() => HyperlinkLoader.Open(AppConfig.ShareServerConfig.ShareServerSignInTroubleUrl));
            viewModel.OpenCreateAccount = new DelegateCommand(() => HyperlinkLoader.Open(AppConfig.ShareServerConfig.ShareServerRegisterUrl));
            // Only the host part of the server address is kept for display.
            viewModel.IndigoDesignedUrl = AppConfig.ShareServerConfig.ShareServerUrl.Host;
            // The user name is prefilled from the sharing service, so a returning user only needs
            // to enter the password.
            viewModel.Username = sharingServices.SignInUsername;
            viewModel.FocusName = true;
            viewModel.HeaderViewModel = headerViewModel;
            viewModel.CancelButtonText = cancelButtonText;
            viewModel.SignIn = new DelegateCommand(
                () =>
                {
                    // Ignores further sign-in requests while an attempt is still running, so
                    // repeated clicks start only one request.
                    if (viewModel.IsSigningIn)
                    {
                        return;
                    }

                    // Clears the previous attempt's message and failure flag before validating, so
                    // a stale error does not stay visible.
                    viewModel.ErrorMessage = String.Empty;
                    viewModel.IsSigningIn = true;
                    viewModel.IsSignInFailed = false;
                    // An empty or null user name or password fails at once, without contacting the
                    // server.
                    if (String.IsNullOrEmpty(viewModel.Password) || String.IsNullOrEmpty(viewModel.Username))
                    {
                        viewModel.IsSignInFailed = true;
                        viewModel.ErrorMessage = "Username and password required.";
                        viewModel.IsSigningIn = false;
                        return;
                    }

                    // Opens a mail message with the support text; the channel invokes it only when
                    // its error dialog offers a report.
                    Action<string> reportAction = supportInfo =>
                        {
                            // Send report over email with properties set
                            HyperlinkLoader.OpenMailUrl(
                                SR.ErrorDialog_ReportMail, 
                                string.Format("Having trouble signing in"), 
                                SR.HelpAbout_GetSupportMailBody(supportInfo));
                        };

                    // IsSigningIn stays true until either the async body completes or the error
                    // callback runs.
                    ShareOperationChannel.Execute(async () =>
                    {
                        // A false result means the server rejected the credentials. Thrown
                        // exceptions go to the error callback instead.
                        if (await sharingServices.SignIn(viewModel.Username, viewModel.Password))
                        {
                            viewModel.IsSignInFailed = false;
                        }
                        else
                        {
                            viewModel.IsSignInFailed = true;
                            viewModel.ErrorMessage = "Wrong user or password.";
                        }
                        viewModel.IsSigningIn = false;
                    },
                    errorCode => {
                        viewModel.IsSignInFailed = true;
                        // An invalid-user code is worded the same as a rejected sign-in, and any
                        // other code gets a generic connection message.
                        viewModel.ErrorMessage = (errorCode == (int)ShareErrors.InvalidUser) ?
                            "Wrong user or password.":
                            "There was a problem connecting with the server, please try again later.";
                        viewModel.IsSigningIn = false;
                    }, reportAction,
                    showErrors: (errorCode) => errorCode == (int)ShareGeneralError.NotSupportWebApi);
                });

            return viewModel;
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetValue(ref _errorMessage, value, "ErrorMessage");
            }
        }

        /// <summary>
        /// Set to true by Create so the view can place focus on the user name field.
        /// </summary>
        public bool FocusName
		{
			get
			{
				return _focusName;
			}
			set
			{
				SetValue(ref _focusName, value, "FocusName");
			}
		}

        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                SetValue(ref _username, value, "Username");
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                SetValue(ref _password, value, "Password");
            }
        }

        public bool IsSigningIn
        {
            get
            {
                return _signingIn;
            }
            set
            {
                SetValue(ref _signingIn, value, "IsSigningIn");
            }
        }

        public bool IsSignInFailed
        {
            get
            {
                return _signInFailed;
            }
            set
            {
                SetValue(ref _signInFailed, value, "IsSignInFailed");
            }
        }

        public string IndigoDesignedUrl
        {
            get
            {
                return _indigoDesignedUrl;
            }
            set
            {
                SetValue(ref _indigoDesignedUrl, value, "IndigoDesignedUrl");
            }
        }

        /// <summary>
        /// Supplied by Create's caller, so different sign-in contexts can show different header
        /// content above the form.
        /// </summary>
        public ViewModelBase HeaderViewModel
        {
            get
            {
                return _headerViewModel;
            }
            set
            {
                SetValue(ref _headerViewModel, value, "HeaderViewModel");
            }
        }

        public string CancelButtonText
        {
            get
            {
                return _cancelButtonText;
            }
            set
            {
                SetValue(ref _cancelButtonText, value, "CancelButtonText");
            }
        }

        public DelegateCommand OpenIndigoDesigned
        {
            get;
            set;
        }

        public DelegateCommand OpenHavingTroubleSigningIn
        {
            get;
            set;
        }

        public DelegateCommand OpenCreateAccount
        {
            get;
            set;
        }
        
        public DelegateCommand SignIn
        {
            get;
            set;
        }

        public DelegateCommand Cancel
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Supplies the header text shown above the sign-in form.
    /// </summary>
    public class SignInHeaderViewModel : ViewModelBase
    {
        string _text;

        public string Text
		{
            get
            {
                return _text;
            }
            set
            {
                SetValue(ref _text, value, "Text");
            }
        }
    }

    /// <summary>
    /// Adds no members; it gives the share sign-in header its own type, separate from the base
    /// header view model.
    /// </summary>
    public class ShareSignInHeaderViewModel : SignInHeaderViewModel {}
}
