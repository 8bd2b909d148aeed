/*
 * Drives the sign-in area of the project home. It exposes the current user's avatar and display
 * name, opens a sign-in popup on demand and reacts when the user signs in or out. State comes from
 * the sharing services: LoggedIn reads their signed-in flag, and UpdateUserInfo rebuilds the
 * avatar from it. While bound, it listens for sign-in and sign-out events on the environment event
 * aggregator and passes them on as its own SignedIn and SignedOut events.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.Shares;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class UserLoginViewModel : ViewModelBase
    {
        #region Members

        private readonly ISharingServices _services;
        private readonly ViewModelBase _headerViewModel;
        private readonly string _loginCancelText;
        private readonly IEnvironmentServices _environmentServices;
        private SignInViewModel _signInViewModel;
        private bool _loginOpen;
        private UserAvatarViewModel _userInfo;
        private SubscriptionToken _signInToken;
        private SubscriptionToken _signOutToken;

        #endregion // Members


        #region Constructor

        /// <summary>
        /// Convenience overload that wraps the subtitle in a sign-in header and uses Cancel as the
        /// cancel text.
        /// </summary>
        public UserLoginViewModel(ISharingServices services, IEnvironmentServices environmentServices, string subTitleText,
            int hOffset = 125, int vOffset = 0)
            : this(
                services, environmentServices,
                new SignInHeaderViewModel() { Text = subTitleText },
                "Cancel", hOffset, vOffset)
        {
        }

        public UserLoginViewModel(ISharingServices services, IEnvironmentServices environmentServices,
            ViewModelBase headerViewModel,
            string loginCancelText,
            int hOffset = 125, int vOffset = 0)
        {
            this.VerticalOffset = vOffset;
            this.HorizontalOffset = hOffset;
            _services = services;
            _environmentServices = environmentServices;
            _headerViewModel = headerViewModel;
            _loginCancelText = loginCancelText;

            // Fills UserInfo right away so bindings have a value before OnBind runs.
            this.UpdateUserInfo();
        }

        public bool LoginOpen
        {
            get { return _loginOpen; }
            set { this.SetValue(ref _loginOpen, value, "LoginOpen"); }
        }

        /// <summary>
        /// Subscriptions are taken here and released in OnUnbind; the refresh makes the avatar
        /// match the current sign-in state each time the view binds.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();

            _signOutToken = _environmentServices.EventAggregator.GetEvent<UserSignedOutEvent>().Subscribe(this.OnUserSignedOut);
            _signInToken = _environmentServices.EventAggregator.GetEvent<UserSignedInEvent>().Subscribe(this.OnUserSignIn);
            this.UpdateUserInfo();
        }

        /// <summary>
        /// Disposing the tokens stops both event handlers; this relies on OnBind having stored
        /// them.
        /// </summary>
        protected override void OnUnbind()
        {
            _signOutToken.Dispose();
            _signInToken.Dispose();
        }

        #endregion // Constructor


        #region Public properties

        public int HorizontalOffset { get; private set; }

        public int VerticalOffset { get; private set; }

        public SignInViewModel SignInViewModel
        {
            get { return _signInViewModel; }
            set { this.SetValue(ref _signInViewModel, value, "SignInViewModel"); ; }
        }

        #endregion // Public properties


        #region Public commands

        /// <summary>
        /// Each read returns a new command; running it builds a new sign-in view model before
        /// opening the popup, so every opening starts fresh.
        /// </summary>
        public DelegateCommand LogInCommand
        {
            get
            {
                return new DelegateCommand(() => {
                    this.CreateSignIn();
                    this.LoginOpen = true;
                });
            }
        }

        public DelegateCommand CloseLogInCommand
        {
            get {
                return new DelegateCommand(() => {
                    this.LoginOpen = false;
                });
            }
        }
        /// <summary>
        /// Signs out through the sharing services, then refreshes the view and raises SignedOut.
        /// </summary>
        public DelegateCommand LogOutCommand
        {
            get
            {
                return new DelegateCommand(() => {
                    _services.SignOut();
                    this.WasSignedOut();
                });
            }
        }

        #endregion // Public commands


        #region Public methods

        /// <summary>
        /// As async void it cannot be awaited by callers. When signed in, the avatar is replaced
        /// only after the user info lookup completes, and the LoggedIn and DisplayName
        /// notifications follow it. When signed out, an empty avatar is set synchronously.
        /// </summary>
        public async void UpdateUserInfo()
        {
            if (this.LoggedIn)
            {
                var info = await _services.GetUserInfo(_services.Username);
                this.UserInfo = new UserAvatarViewModel(info);
            }
            else
            {
                this.UserInfo = new UserAvatarViewModel();
            }

            this.RaisePropertyChanged("LoggedIn");
            this.RaisePropertyChanged("DisplayName");
        }

        public UserAvatarViewModel UserInfo
        {
            get { return _userInfo; }
            set { this.SetValue(ref _userInfo, value, "UserInfo"); }
        }

        /// <summary>
        /// Derived from UserInfo, so UpdateUserInfo raises its change notification by hand.
        /// </summary>
        public string DisplayName
        {
            get 
            {
                if (_userInfo != null)
                {
                    return _userInfo.DisplayName;
                }
                return string.Empty;
            }
        }

        public bool LoggedIn 
        {
            get { return _services.IsSignedIn; }
        }

        #endregion // Public methods


        #region Events

        public event EventHandler SignedIn;

        /// <summary>
        /// Handler for the aggregator's sign-in event: closes the popup, refreshes the avatar and
        /// raises SignedIn.
        /// </summary>
        public void OnUserSignIn(EventArgs args)
        {
            this.LoginOpen = false;
            this.UpdateUserInfo();
            if (this.SignedIn != null)
                this.SignedIn(this, EventArgs.Empty);
        }
        public event EventHandler SignedOut;

        private void CreateSignIn()
        {
            // The popup's cancel uses CloseLogInCommand, so cancelling only closes the popup.
            this.SignInViewModel = SignInViewModel.Create(_services, _headerViewModel, _loginCancelText);
            this.SignInViewModel.Cancel = this.CloseLogInCommand;
        }

        /// <summary>
        /// Shared by the log-out command and the aggregator's sign-out event handler.
        /// </summary>
        private void WasSignedOut()
        {
            this.UpdateUserInfo();

            this.RaisePropertyChanged("LoggedIn");
            this.RaisePropertyChanged("DisplayName");

            if (this.SignedOut != null)
            {
                this.SignedOut(this, EventArgs.Empty);
            }
        }

        void OnUserSignedOut(EventArgs obj)
        {
            this.WasSignedOut();
           
        }
        #endregion
    }
}
