/*
 * Presents licensing state and actions to the licensing views. Trial status, remaining days and
 * licensed state pass straight through to the license manager, while dialog visibility, the typed
 * product key and error flags live here. Each command calls the license manager or environment
 * services and then RaiseLicensingPropertyChanges, because the pass-through values change without
 * notifying this class. Starting a trial and activating from the splash screen both require an
 * accepted license agreement and otherwise only set ShowLicenseError.
 * ForceShowLicensingStartupPage and ShowLicensedDialog are set together after a successful splash
 * activation and cleared together by LicensedDialogClose.
 */
using System;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using System.IO.IsolatedStorage;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public class LicensingViewModel : ViewModelBase
    {
        readonly ILicenseManager _licenseManager;
        readonly IEnvironmentServices _environmentServices;
        bool _inEnteredProductKeyState;
        bool _showLicensedDialog;
        string _productKey;
        bool _enterProductKeyVisible;
        bool _enterProductKeyDialogVisible;
        /// <summary>
        /// While true, ShouldShowStartTrial returns true, keeping the startup page visible after a
        /// successful splash-screen activation until the licensed dialog is closed.
        /// </summary>
        bool _forceShowLicensingStartupPage;
        bool _showKeyInvalidMessage;
        bool _pendingDaysEnterProductKeyVisible;
        /// <summary>
        /// Last value seen by the PendingTrialDays getter; a difference means the license manager's
        /// count has moved and bound views need refreshing.
        /// </summary>
        int _lastPendingDays;
        bool _isLicenseAgreementAccepted;
        bool _showLicenseError;

        public bool WasVersionOneInstalled
        {
            get { return _environmentServices.UserRoot.UsedVersion1; }
        }

        /// <summary>
        /// True when accepted in this session or recorded earlier; setting false cannot hide an
        /// acceptance that was recorded earlier.
        /// </summary>
        public bool IsLicenseAgreementAccepted
        {
            get { return _isLicenseAgreementAccepted || WasLicenseAgreementPreviouslyAccepted; }
            set { SetValue(ref _isLicenseAgreementAccepted, value); }
        }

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
            set { SetValue(ref _showLicenseError, value); }
        }
        public bool EnterProductKeyDialogVisible
        {
            get { return _enterProductKeyDialogVisible; }
            set { SetValue(ref _enterProductKeyDialogVisible, value); }
        }

        /// <summary>
        /// The setter assigns directly and raises the whole licensing set, because
        /// ShouldShowStartTrial depends on this flag.
        /// </summary>
        public bool ForceShowLicensingStartupPage
        {
            get { return _forceShowLicensingStartupPage; }
            set
            {
                _forceShowLicensingStartupPage = value;
                RaiseLicensingPropertyChanges();
            }
        }

        public LicensingViewModel(ILicenseManager licenseManager, IEnvironmentServices environmentServices)
        {
            _licenseManager = licenseManager;
            _environmentServices = environmentServices;

            StartTrial = new DelegateCommand(OnStartTrial);
            Activate = new DelegateCommand(OnActivateFromSplashScreen);
            ActivateFromMenu = new DelegateCommand(OnActivateFromMenu);
            EnterProductKey = new DelegateCommand(OnEnterProductKey);
            EnterProductKeyDialog = new DelegateCommand(OnEnterProductKeyDialog);
            Reset = new DelegateCommand(OnReset);
            LicensedDialogClose = new DelegateCommand(OnLicensedDialogClose);
            ActivateFromPendingDaysBox = new DelegateCommand(OnActivateFromPendingDaysBox);
            PendingDaysTopClickedCommand = new DelegateCommand(OnPendingDaysTopClickedCommand);
            ToggleV1Installed = new DelegateCommand(OnToggleV1Installed);

            // Goes through the setters so notifications fire, even though the backing fields
            // already default to false.
            InEnteredProductKeyState = false;
            ShowKeyInvalidMessage = false;
        }

        public bool InEnteredProductKeyState
        {
            get { return _inEnteredProductKeyState; }
            set
            {
                // Also raises ShouldEnterProductKey, which is derived from this flag.
                SetValue(ref _inEnteredProductKeyState, value, "InEnteredProductKeyState", "ShouldEnterProductKey");
            }
        }

        /// <summary>
        /// True while the user is entering a key or once the trial has expired.
        /// </summary>
        public bool ShouldEnterProductKey
        {
            get { return _inEnteredProductKeyState || _licenseManager.IsTrialExpired; }
        }

        public Uri IsolatedStorageEnabledHelp
        {
            get
            {
                return new Uri(AppConfig.ServerUrl.ToHttp() + "/help/application-storage.html");
            }
        }

        public Uri IndigoPurchaseUrl
        {
            get
            {
                return new Uri(AppConfig.ServerUrl.ToHttp() + "/purchase-indigo");
            }
        }

        public Uri IndigoPurchaseDiscountUrl
        {
            get
            {
                return new Uri(AppConfig.ServerUrl.ToHttp() + "/purchase-indigo-discount");
            }
        }

        /// <summary>
        /// Reads the platform's isolated storage switch directly; when storage is off,
        /// ShouldShowStartTrial keeps the startup page visible.
        /// </summary>
        public bool IsKeyStorageEnabled
        {
            get { return IsolatedStorageFile.IsEnabled; }
        }

        public bool IsTrialStarted
        {
            get { return _licenseManager.IsTrialStarted; }
        }

        public bool InTrialPeriod
        {
            get { return _licenseManager.InTrialPeriod; }
        }

        public bool IsDevelopmentVersion
        {
            get { return _licenseManager.IsDevelopmentVersion; }
        }

        public bool IsLicensed
        {
            get { return _licenseManager.IsLicensed; }
        }

        public bool IsTrialExpired
        {
            get { return _licenseManager.IsTrialExpired; }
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

        public bool PendingDaysEnterProductKeyVisible
        {
            get { return _pendingDaysEnterProductKeyVisible; }
            set { SetValue(ref _pendingDaysEnterProductKeyVisible, value); }
        }

        public int PendingTrialDays
        {
            get
            {
                // The cache is updated before raising, and the raise list includes
                // PendingTrialDays itself, so the re-read that bindings make finds both values
                // equal and stops instead of looping.
                if (_lastPendingDays != _licenseManager.PendingTrialDays)
                {
                    _lastPendingDays = _licenseManager.PendingTrialDays;
                    RaiseLicensingPropertyChanges();
                }
                return _licenseManager.PendingTrialDays;
            }
            set
            {
                // Back-dates the installation date: a value of 5 gives now minus 25 days, 30 gives
                // now, and 0 gives 30 days ago.
                _licenseManager.InstallationDate = DateTime.Now.AddDays(value - 30);
                RaiseLicensingPropertyChanges();
            }
        }

        public string ProductKey
        {
            get { return _productKey; }
            set { SetValue(ref _productKey, value); }
        }

        /// <summary>
        /// Trace: in trial, free or licensed, not forced and storage enabled gives false; the same
        /// with storage disabled gives true; forced gives true; none of in trial, free or licensed
        /// gives true.
        /// </summary>
        public bool ShouldShowStartTrial
        {
            get
            {
                if (InTrialPeriod || _licenseManager.IsFree || IsLicensed)
                {
                    if (!ForceShowLicensingStartupPage)
                    {
                        return !IsKeyStorageEnabled;
                    }
                }
                return true;
            }
        }

        public bool ShowKeyInvalidMessage
        {
            get { return _showKeyInvalidMessage; }
            set { SetValue(ref _showKeyInvalidMessage, value); }
        }

        public DelegateCommand ToggleV1Installed
        {
            get;
            set;
        }

        public DelegateCommand Reset
        {
            get;
            set;
        }

        public DelegateCommand StartTrial
        {
            get;
            set;
        }

        public DelegateCommand Activate
        {
            get;
            set;
        }

        public DelegateCommand EnterProductKey
        {
            get;
            set;
        }

        public DelegateCommand LicensedDialogClose
        {
            get;
            set;
        }

        public DelegateCommand EnterProductKeyDialog
        {
            get;
            set;
        }

        public DelegateCommand ActivateFromMenu
        {
            get;
            set;
        }

        public DelegateCommand ActivateFromPendingDaysBox
        {
            get;
            set;
        }

        public DelegateCommand PendingDaysTopClickedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing outside a development version. It writes the field rather than the property
        /// and relies on the full raise below, which includes ShouldEnterProductKey, to notify the
        /// views.
        /// </summary>
        void OnReset()
        {
            if (_licenseManager.IsDevelopmentVersion)
            {
                _inEnteredProductKeyState = false;
                ResetProductKey();
                _licenseManager.Reset();
                RaiseLicensingPropertyChanges();
            }
        }

        void OnEnterProductKey()
        {
            ResetProductKey();
            InEnteredProductKeyState = true;
        }

        /// <summary>
        /// Shared by all three activation paths: records the attempt, registers the key, and sets
        /// the invalid-key message from the resulting license state rather than from a separate
        /// validity check.
        /// </summary>
        void OnActivate()
        {
            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.ARegisterKey);
            _licenseManager.RegisterWithKey(ProductKey);

            if (_licenseManager.IsLicensed)
            {
                ShowKeyInvalidMessage = false;
            }
            else
            {
                ShowKeyInvalidMessage = true;
                RaiseLicensingPropertyChanges();
            }
        }

        /// <summary>
        /// Clears any agreement error and updates the user profile through the environment
        /// services; splash-screen activation and starting a trial both call this before acting.
        /// </summary>
        void AcceptLicenseAgreement()
        {
            ShowLicenseError = false;
            _environmentServices.UpdateUserProfile(null, null, 1);
        }

        void OnActivateFromSplashScreen()
        {
            // Validity is checked before the agreement, so an invalid key is flagged even when the
            // agreement error is also shown.
            bool validKey = _licenseManager.IsIndigoKeyValid(ProductKey);
            ShowKeyInvalidMessage = validKey == false;
            if (IsLicenseAgreementAccepted)
            {
                if (validKey)
                {
                    AcceptLicenseAgreement();
                    OnActivate();
                    // Registration can still leave the product unlicensed, in which case
                    // OnActivate has already set the invalid-key message; only success shows the
                    // licensed dialog and forces the startup page to stay visible for it.
                    if (_licenseManager.IsLicensed)
                    {
                        ShowLicensedDialog = true;
                        ForceShowLicensingStartupPage = true;
                        RaiseLicensingPropertyChanges();
                    }
                }
            }
            else
            {
                ShowLicenseError = true;
            }
        }

        void OnActivateFromPendingDaysBox()
        {
            OnActivate();
            if (_licenseManager.IsLicensed)
            {
                RaiseLicensingPropertyChanges(); //need to remove the pending-days box
            }
        }

        /// <summary>
        /// After success the key dialog is hidden and the licensed dialog shown in its place; after
        /// failure the dialog stays open with the invalid-key message.
        /// </summary>
        void OnActivateFromMenu()
        {
            OnActivate();
            if (_licenseManager.IsLicensed)
            {
                ShowLicensedDialog = true;
                EnterProductKeyDialogVisible = false;
                RaiseLicensingPropertyChanges();
            }
        }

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
        /// Analytics records every click, including ones rejected for an unaccepted agreement, and
        /// the final raise runs on both branches.
        /// </summary>
        void OnStartTrial()
        {
            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AStartTrial);

            if (IsLicenseAgreementAccepted)
            {
                AcceptLicenseAgreement();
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
        /// Clearing the force flag lets ShouldShowStartTrial fall back to the license state.
        /// </summary>
        void OnLicensedDialogClose()
        {
            ShowLicensedDialog = false;
            PendingDaysEnterProductKeyVisible = false;
            ForceShowLicensingStartupPage = false;
        }

        /// <summary>
        /// The key panel opens only while the trial has not expired, but the raise runs either way.
        /// </summary>
        void OnPendingDaysTopClickedCommand()
        {
            if (!_licenseManager.IsTrialExpired)
            {
                ResetProductKey();
                PendingDaysEnterProductKeyVisible = true;
            }

            RaiseLicensingPropertyChanges();
        }

        /// <summary>
        /// WasVersionOneInstalled is not in the shared raise list, so it is raised by name here.
        /// </summary>
        void OnToggleV1Installed()
        {
            _environmentServices.UserRoot.UsedVersion1 = !_environmentServices.UserRoot.UsedVersion1;
            RaisePropertyChanged("WasVersionOneInstalled");
        }

        /// <summary>
        /// Notifies every property derived from license manager state, which changes without
        /// notifying this class; properties not listed here rely on their own setters or on
        /// explicit raises for notification.
        /// </summary>
        void RaiseLicensingPropertyChanges()
        {
            RaisePropertyChanged("InTrialPeriod");
            RaisePropertyChanged("IsTrialStarted");
            RaisePropertyChanged("IsTrialExpired");
            RaisePropertyChanged("IsLicensed");
            RaisePropertyChanged("PendingTrialDays");
            RaisePropertyChanged("ShouldEnterProductKey");
            RaisePropertyChanged("ShouldShowStartTrial");
            RaisePropertyChanged("ShowLicensedDialog");
            RaisePropertyChanged("WasLicenseAgreementPreviouslyAccepted");
        }
    }
}
