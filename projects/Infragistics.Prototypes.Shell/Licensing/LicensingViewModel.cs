/*
 * View model behind the licensing screens. It reports license state from ILicenseManager, with the
 * key-dependent values forced to false or zero when isolated storage is unavailable. It also
 * exposes commands to start a trial, activate a key from the splash screen, menu or pending-days
 * box, open key entry, close the licensed dialog and reset. Activation goes through OnActivate,
 * which disables all activate commands, registers the key and sets KeyInvalidMessage before
 * running the caller's callback. Many properties are computed and raise no notification of their
 * own, so state changes call RaiseLicensingPropertyChanges to re-announce a fixed set.
 */
using System;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Licensing;
using System.IO.IsolatedStorage;
using Infragistics.Prototypes.Services.Analytics;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public class LicensingViewModel : ViewModelBase, ILicensingViewModel
    {
        private readonly ILicenseManager _licenseManager;
        private readonly IEnvironmentServices _environmentServices;
        private bool _showLicensedDialog;
        private string _productKey;
        private bool _enterProductKeyVisible;
        private bool _enterProductKeyDialogVisible;
        private bool _forceShowLicensingStartupPage;
        private bool _showKeyInvalidMessage;
        private bool _pendingDaysEnterProductKeyVisible;
        private int _lastPendingDays;
        private bool _isLicenseAgreementAccepted;
        private bool _showLicenseError;
        bool _collectInfo;
        private string _keyInvalidMessage;

        public LicensingViewModel(ILicenseManager licenseManager, IEnvironmentServices environmentServices)
        {
            _licenseManager = licenseManager;
            _environmentServices = environmentServices;
            // Each command is paired with its handler here, and the private handlers below are
            // reachable only through these commands.
            StartTrial += OnStartTrial;
            Activate += OnActivateFromSplashScreen;
            ActivateFromMenu += OnActivateFromMenu;
            Reset += OnReset;
            LicensedDialogClose += OnLicensedDialogClose;
            ActivateFromPendingDaysBox += OnActivateFromPendingDaysBox;
            PendingDaysTopClickedCommand += OnPendingDaysTopClickedCommand;
            EnterProductKeyDialog += OnEnterProductKeyDialog;
            // Goes through the SetValue setter, so the flag starts false.
            ShowKeyInvalidMessage = false;
        }

        public bool CollectInfo
        {
            get
            {
                return _collectInfo;
            }
            set
            {
                SetValue(ref _collectInfo, value);
            }
        }

        /// <summary>
        /// Reads true if the agreement was ticked in this session or the profile shows it was
        /// already accepted, so setting false cannot hide an earlier acceptance.
        /// </summary>
        public bool IsLicenseAgreementAccepted
        {
            get
            {
                return _isLicenseAgreementAccepted || WasLicenseAgreementPreviouslyAccepted;
            }
            set
            {
                SetValue(ref _isLicenseAgreementAccepted, value);
            }
        }

        /// <summary>
        /// Asks the user profile on each read, so the value only reaches the view after a
        /// notification such as RaiseLicensingPropertyChanges.
        /// </summary>
        public bool WasLicenseAgreementPreviouslyAccepted
        {
            get
            {
                return !_environmentServices.UserRoot.ShouldAcceptLicenseAgreement();
            }
        }
        public bool ShowLicenseError
        {
            get
            {
                return _showLicenseError;
            }
            set
            {
                SetValue(ref _showLicenseError, value);
            }
        }

        #region Commands

        public DelegateCommand Reset { get; set; }
        public DelegateCommand StartTrial { get; set; }
        public DelegateCommand Activate { get; set; }
        public DelegateCommand LicensedDialogClose { get; set; }
        public DelegateCommand EnterProductKeyDialog { get; set; }
        public DelegateCommand ActivateFromMenu { get; set; }
        public DelegateCommand ActivateFromPendingDaysBox { get; set; }
        public DelegateCommand PendingDaysTopClickedCommand { get; set; }

        #endregion //Commands 

        #region Event Handlers

        /// <summary>
        /// The collect-info checkbox starts from the stored profile value each time the view model
        /// is bound.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();
            CollectInfo = _environmentServices.UserRoot.Profile.CollectInfo;
        }


        #endregion //Event Handlers 

        #region Properties

        /// <summary>
        /// The setter raises the full licensing set on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool ForceShowLicensingStartupPage
        {
            get
            {
                return _forceShowLicensingStartupPage;
            }
            set
            {
                _forceShowLicensingStartupPage = value;
                RaiseLicensingPropertyChanges();
            }
        }

        /// <summary>
        /// Both help and purchase links are rebuilt from the configured server URL, converted to
        /// http, on every read.
        /// </summary>
        public Uri IsolatedStorageEnabledHelp
        {
            get { return new Uri(AppConfig.ServerUrl.ToHttp() + "/help/application-storage.html"); }
        }

        public Uri IndigoPurchaseUrl
        {
            get { return new Uri(AppConfig.ServerUrl.ToHttp() + "/purchase-indigo"); }
        }

        /// <summary>
        /// Acts as a gate: InTrialPeriod, IsLicensed, IsTrialExpired and PendingTrialDays all
        /// report false or 0 when isolated storage is disabled.
        /// </summary>
        public bool IsKeyStorageEnabled
        {
            get { return IsolatedStorageFile.IsEnabled; }
        }

        public bool InTrialPeriod
        {
            get { return IsKeyStorageEnabled && _licenseManager.InTrialPeriod; }
        }

        public bool IsTimeBombVersion
        {
            get { return _licenseManager.IsTimeBombVersion; }

        }

        public bool IsLicensed
        {
            get { return IsKeyStorageEnabled && _licenseManager.IsLicensed; }
        }

        // True if user started a trial and this trial has expired. 
        public bool IsTrialExpired
        {
            get { return IsKeyStorageEnabled && _licenseManager.IsTrialAndIsExpired; }
        }

        /// <summary>
        /// Checked in this order: free edition, then trial (the extended name if started with a
        /// trial key), then the licensed product name, and otherwise fallback text.
        /// </summary>
        public string AcitvationFriendlyName
        {
            get
            {
                if (_licenseManager.IsFree)
                    return "Indigo Lite";

                if (_licenseManager.InTrialPeriod)
                {
                    if (_licenseManager.IsTrialStartedWithTrialKey)
                        return "Indigo Extended Trial";
                    return "Indigo Trial";
                }

                if (_licenseManager.IsLicensed)
                {
                    return _licenseManager.FriendlyProductNameOnCurrentKey;
                }
                return "Unkown";
            }
        }
        public bool ShowLicensedDialog
        {
            get { return _showLicensedDialog; }
            set
            {
                _showLicensedDialog = value;
                RaiseLicensingPropertyChanges();
            }
        }
        public bool EnterProductKeyVisible
        {
            get { return _enterProductKeyVisible; }
            set
            {
                _enterProductKeyVisible = value;
                RaiseLicensingPropertyChanges();
            }
        }
        public bool EnterProductKeyDialogVisible
        {
            get { return _enterProductKeyDialogVisible; }
            set
            {
                SetValue(ref _enterProductKeyDialogVisible, value);
            }
        }
        public bool PendingDaysEnterProductKeyVisible
        {
            get { return _pendingDaysEnterProductKeyVisible; }
            set
            {
                SetValue(ref _pendingDaysEnterProductKeyVisible, value);
            }
        }

        /// <summary>
        /// The getter compares the manager's value with the last value seen; on a difference it
        /// stores the new value and raises the licensing notifications. The re-read that follows
        /// then matches, which stops the loop. This lets the views pick up a day rollover.
        /// </summary>
        public int PendingTrialDays
        {
            get
            {
                if (!IsKeyStorageEnabled)
                    return 0;

                if (_lastPendingDays != _licenseManager.PendingTrialDays)
                {
                    _lastPendingDays = _licenseManager.PendingTrialDays;
                    RaiseLicensingPropertyChanges();
                }
                return _licenseManager.PendingTrialDays;
            }
            set
            {
                // Moves the installation date so that the given number of days remain in a 30-day
                // window: a value of 10 gives Now + (10 - 30), which is 20 days ago.
                _licenseManager.InstallationDate = DateTime.Now.AddDays(value - 30);
                RaiseLicensingPropertyChanges();
            }
        }

        public int TotalTrialDays
        {
            get
            {
                return _licenseManager.TotalTrialDays;
            }
        }

        public string ProductKey
        {
            get
            {
                return _productKey;
            }
            set
            {
                SetValue(ref _productKey, value);
            }
        }

        /// <summary>
        /// The start-trial page shows when there is no trial, no license and no free edition, or
        /// when it is forced, or when key storage is unavailable.
        /// </summary>
        public bool ShouldShowStartTrial
        {
            get
            {
                return (!InTrialPeriod && !IsLicensed && !_licenseManager.IsFree) || ForceShowLicensingStartupPage || !IsKeyStorageEnabled;
            }
        }

        public bool ShowKeyInvalidMessage
        {
            get
            {
                return _showKeyInvalidMessage;
            }
            set
            {
                SetValue(ref _showKeyInvalidMessage, value);
            }
        }

        public string KeyInvalidMessage
        {
            get
            {
                return _keyInvalidMessage;
            }
            set
            {
                SetValue(ref _keyInvalidMessage, value);
            }
        }

        /// <summary>
        /// The text depends only on whether the trial was started with a trial key.
        /// </summary>
        public string KeyValidMessage
        {
            get
            {
                if (!_licenseManager.IsTrialStartedWithTrialKey)
                {
                    return SR.Licensing_IsTrialStartedWithTrialKey;
                }
                return SR.Licensing_TrialExtended;
            }
        }

        #endregion //Properties 

        #region Private

        // On Activation success, KeyInvalidMessage is empty and ShowKeyInvalidMessage is false
        //On Activation fail, KeyInvalidMessage contains the reason why it failed and ShowKeyInvalidMessage is true
        void OnActivate(Action callback)
        {
            // Tracked on every activation attempt, including ones rejected below.
            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.ARegisterKey);

            // All activate commands stay disabled for the whole attempt and are re-enabled both on
            // the early rejection and in the registration callback.
            DisableActivateButtons();

            // Time-bomb builds accept only trial keys, and a rejected key is reported locally
            // without calling RegisterWithKey.
            if (IsTimeBombVersion && !_licenseManager.IsIndigoTrialKeyValid(ProductKey))
            {
                KeyInvalidMessage = SR.Licensing_KeyNotValid;
                ShowKeyInvalidMessage = true;
                RaiseLicensingPropertyChanges();
                callback();
                EnableActivateButtons();
                return;
            }
           
            // RegisterWithKey reports through a string, where null or whitespace means success and
            // any other text is the failure reason; the result is handled on the UI thread.
            _licenseManager.RegisterWithKey(ProductKey, s =>
                {
                    UIElementExtensions.RunOnUi(() =>
                        {
                            KeyInvalidMessage = s;

                            if (string.IsNullOrWhiteSpace(KeyInvalidMessage))
                                ShowKeyInvalidMessage = false;
                            else
                            {
                                ShowKeyInvalidMessage = true;
                                RaiseLicensingPropertyChanges();
                            }

                            // The callback runs after KeyInvalidMessage is set, so
                            // WasJustLicensedOrTrialStarted sees the outcome of this attempt.
                            callback();
                            EnableActivateButtons();
                        }, false);
                });

        }

        /// <summary>
        /// Clears the agreement error and writes the collect-info choice to the user profile, along
        /// with the other fixed arguments.
        /// </summary>
        void AcceptLicenseAgreementAndUdpateCollectInfo()
        {
            ShowLicenseError = false;
            _environmentServices.UpdateUserProfile(CollectInfo, null, 1, null);
        }

        /// <summary>
        /// The three commands are switched together so that no screen can start a second activation
        /// while one is in progress.
        /// </summary>
        void DisableActivateButtons()
        {
            Activate.IsDisabled = true;
            ActivateFromMenu.IsDisabled = true;
            ActivateFromPendingDaysBox.IsDisabled = true;
        }

        void EnableActivateButtons()
        {
            Activate.IsDisabled = false;
            ActivateFromMenu.IsDisabled = false;
            ActivateFromPendingDaysBox.IsDisabled = false;
        }

        /// <summary>
        /// The key check runs first so its message shows even if the agreement is not accepted;
        /// with an invalid key and an accepted agreement, only the message appears and nothing is
        /// registered.
        /// </summary>
        void OnActivateFromSplashScreen()
        {
            var keyIsValid = _licenseManager.IsIndigoKeyValid(ProductKey);
            ShowKeyInvalidMessage = !keyIsValid;
            if (ShowKeyInvalidMessage)
                KeyInvalidMessage = SR.Licensing_KeyNotValid;

            if (!IsLicenseAgreementAccepted)
            {
                ShowLicenseError = true;
            }
            else
            {
                if (keyIsValid)
                {
                    AcceptLicenseAgreementAndUdpateCollectInfo();
                    OnActivate(() =>
                        {
                            // On success the startup page is also forced to stay, so it remains
                            // behind the licensed dialog until OnLicensedDialogClose clears the
                            // flag.
                            if (WasJustLicensedOrTrialStarted)
                            {
                                ShowLicensedDialog = true;
                                ForceShowLicensingStartupPage = true;
                                RaiseLicensingPropertyChanges();
                            }
                        });
                }
            }
        }

        /// <summary>
        /// From the pending-days box, a successful activation only opens the licensed dialog.
        /// </summary>
        void OnActivateFromPendingDaysBox()
        {
            OnActivate(() =>
                        {
                            if (WasJustLicensedOrTrialStarted)
                            {
                                ShowLicensedDialog = true;
                                RaiseLicensingPropertyChanges();
                            }
                        });
        }
        /// <summary>
        /// From the menu, success also hides the key-entry dialog.
        /// </summary>
        void OnActivateFromMenu()
        {
            OnActivate(() =>
            {
                if (WasJustLicensedOrTrialStarted)
                {
                    ShowLicensedDialog = true;
                    EnterProductKeyDialogVisible = false;
                    RaiseLicensingPropertyChanges();
                }
            });
        }



        /// <summary>
        /// Success means no error message and the manager reports either a license or a trial
        /// started with a trial key; a plain trial does not count.
        /// </summary>
        private bool WasJustLicensedOrTrialStarted
        {
            get
            {
                return string.IsNullOrEmpty(KeyInvalidMessage) && (_licenseManager.IsLicensed || _licenseManager.IsTrialStartedWithTrialKey);
            }
        }

        /// <summary>
        /// Clears the previous key and error so the dialog opens empty.
        /// </summary>
        void OnEnterProductKeyDialog()
        {
            ResetProductKey();
            EnterProductKeyDialogVisible = true;
        }

        void ResetProductKey()
        {
            ShowKeyInvalidMessage = false;
            ProductKey = string.Empty;
        }

        /// <summary>
        /// The trial starts only after the agreement is accepted; otherwise the error flag is set,
        /// and notifications are raised in both cases.
        /// </summary>
        void OnStartTrial()
        {
            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AStartTrial);

            if (IsLicenseAgreementAccepted == true)
            {
                AcceptLicenseAgreementAndUdpateCollectInfo();
                _licenseManager.StartTrial();
                ResetProductKey();
            }
            else
            {
                ShowLicenseError = true;
            }

            RaiseLicensingPropertyChanges();
        }

        /// <summary>
        /// Outside development versions this command does nothing.
        /// </summary>
        private void OnReset()
        {
            if (_licenseManager.IsDevelopmentVersion)
            {
                ResetProductKey();
                _licenseManager.Reset();
                RaiseLicensingPropertyChanges();
            }
        }

        /// <summary>
        /// Closing the licensed dialog also hides the pending-days key entry and releases the
        /// forced startup page.
        /// </summary>
        private void OnLicensedDialogClose()
        {
            ShowLicensedDialog = false;
            PendingDaysEnterProductKeyVisible = false;
            ForceShowLicensingStartupPage = false;
        }

        /// <summary>
        /// When the trial has expired, clicking does not open key entry, but notifications are
        /// still raised.
        /// </summary>
        private void OnPendingDaysTopClickedCommand()
        {
            if (!_licenseManager.IsTrialAndIsExpired)
            {
                ResetProductKey();
                PendingDaysEnterProductKeyVisible = true;
            }
            RaiseLicensingPropertyChanges();
        }

        /// <summary>
        /// Properties outside this list, such as AcitvationFriendlyName, KeyValidMessage and
        /// IsLicenseAgreementAccepted, are not re-announced here.
        /// </summary>
        private void RaiseLicensingPropertyChanges()
        {
            RaisePropertyChanged("InTrialPeriod");
            RaisePropertyChanged("IsTrialStarted");
            RaisePropertyChanged("IsTrialExpired");
            RaisePropertyChanged("IsLicensed");
            RaisePropertyChanged("PendingTrialDays");
            RaisePropertyChanged("ShouldShowStartTrial");
            RaisePropertyChanged("ShowLicensedDialog");
            RaisePropertyChanged("WasLicenseAgreementPreviouslyAccepted");
        }

        #endregion //Private 

    }
}
