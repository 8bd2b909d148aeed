/*
 * Silverlight control behind the help/about panel: it shows support information, opens help,
 * feedback and social links, and runs application update checks. Prepare must be called first,
 * because it builds and binds the view model, sets it as DataContext and stores the update service
 * that later handlers use. Dispose unbinds that view model. An update check disables the button,
 * asks the update service, and queues the button to be re-enabled when the callback arrives. A
 * result of 1001 marks the update as downloaded, swaps the prompt texts and raises
 * UpdateCompleted; later checks then go straight to the application updater.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using Infragistics;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Shell.Services.Update;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.Services;
using Infragistics.Prototypes.Extensions;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	/// <summary>
	/// Help manager control.
	/// </summary>
	public partial class HelpAboutPanel : UserControl, IDisposable
	{
		/// <summary>
		/// Set only inside the 1001 branch and never reset, so once true every later check takes
		/// the application-updater path.
		/// </summary>
		bool _updateAlreadyDownloaded = false;

		HelpAboutViewModel _helpAboutViewModel;
		UpdateService _updateService;

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="HelpAboutPanel"/> class.
		/// </summary>
		public HelpAboutPanel()
		{
			this.InitializeComponent();

            // Both update controls start disabled when configuration disallows updates.
            if (!AppConfig.AllowUpdates)
            {
                CheckForUpdates.IsEnabled = false;
                CheckForUpdatesOnStartup.IsEnabled = false;
            }
		}
		#endregion // Constructor

		#region Properties
		public HelpAboutViewModel ViewModel { get { return _helpAboutViewModel; } }
		#endregion // Properties




		#region Methods
		/// <summary>
		/// Handlers that read _helpAboutViewModel or _updateService dereference them directly, so
		/// they rely on this having run.
		/// </summary>
		internal void Prepare(IShellServices services, UpdateService updateService, Licensing.LicensingViewModel licensingViewModel)
		{
			_helpAboutViewModel = new HelpAboutViewModel(services, licensingViewModel);
			_helpAboutViewModel.Bind();

			_updateService = updateService;

			this.DataContext = _helpAboutViewModel;
		}

		#region IDisposable implementation
		/// <summary>
		/// Implementation of IDisposable.Dispose for removing handlers.
		/// </summary>
		public void Dispose()
		{
			// Guards the case where Prepare was never called.
			if (_helpAboutViewModel != null)
				_helpAboutViewModel.Unbind();
		}
		#endregion //IDisposable
		#endregion // Methods




		#region Properties
		protected bool IsFirstTimeIntroWindowVisible
		{
			get;
			set;
		}
		#endregion // Properties




		#region Events

		public void OnCheckForUpdates(object sender, RoutedEventArgs e)
		{
			this.CheckForUpdatesInternal();
		}
		
		public void OnMoreShortcutsLinkClicked(object sender, RoutedEventArgs e)
		{
			HelpShortcutsDialog.ShowDialog();
		}

		public void OnCopySupportInfoToClipboard(object sender, RoutedEventArgs e)
		{
			// AllInfo is the same text that OnGetSupportClick places in the mail body.
			Clipboard.SetText(_helpAboutViewModel.AllInfo);
			// Plays visual confirmation that the text was copied.
			this.CopiedSupportInfoStoryboard.Begin();
		}

		internal void CheckForUpdatesInternal(bool invokedFromStartup = false)
		{
			if (this._updateAlreadyDownloaded)
			{
				// The empty callback means its result is ignored and the button is not disabled.
				_updateService.ApplicationUpdater.CheckForUpdate(invokedFromStartup, x => { });
			}
			else
			{
				this.DisableCheckForUpdates();
				// invokedFromStartup is passed through, as it is on the downloaded path.
				this._updateService.CheckForUpdates(result =>
				{
					this.EnableCheckForUpdates();
					// Any other result only re-enables the button.
					if (result == 1001)
					{
						// Field and text changes go through RunOnUi so that they touch the
						// controls on the UI thread.
						UIElementExtensions.RunOnUi(() =>
						{
							this._updateAlreadyDownloaded = true;
							// The pair of prompt texts depends on whether the app runs hosted.
							if (Extensions.EnvironmentHelper.IsHosted)
							{
								CheckForUpdatesText1.Text = SR.Updater_RelaunchIndigo;
								CheckForUpdatesText2.Text = SR.Updater_ApplyUpdatesAndRelaunch;
							}
							else
							{
								CheckForUpdatesText1.Text = SR.Updater_CloseIndigo;
								CheckForUpdatesText2.Text = SR.Updater_RelaunchToApplyUpdates;
							}

							if (UpdateCompleted != null)
							{
								UpdateCompleted(this, EventArgs.Empty);
							}
						}, false);
					}
				}, invokedFromStartup);
			}
		}

		private void EnableCheckForUpdates()
		{
			// Queued to the dispatcher so this is correct even when called from the update
			// callback.
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				this.CheckForUpdates.IsEnabled = true;
			});
		}

		private void DisableCheckForUpdates()
		{
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				this.CheckForUpdates.IsEnabled = false;
			});
		}
		
		private void OnGetSupportClick(object sender, RoutedEventArgs e)
		{
			// Address, subject and body are each PathEncoded before being joined into the mailto
			// URI.
			HyperlinkLoader.Open(new Uri("mailto:" + SR.HelpAbout_GetSupportMail.PathEncode()
				+ "?subject=" + SR.HelpAbout_GetSupportMailSubject.PathEncode()
				+ "&body=" + SR.HelpAbout_GetSupportMailBody(this._helpAboutViewModel.AllInfo).PathEncode()));
		}
		
		private void OnHelpClick(object sender, RoutedEventArgs e)
		{
			HyperlinkLoader.Open(new Uri(SR.UrlHelp));
		}	
		
		private void OnSendFeedback(object sender, RoutedEventArgs e)
		{
			HyperlinkLoader.Open(new Uri(SR.HelpAbout_SendFeedbackUrl));
		}
		
		private void OnFollow(object sender, RoutedEventArgs e)
		{
			HyperlinkLoader.Open(new Uri(SR.HelpAbout_Follow));
		}
		
		private void OnBlog(object sender, RoutedEventArgs e)
		{
			HyperlinkLoader.Open(new Uri(SR.HelpAbout_Blog));
		}

		/// <summary>
		/// Occurs when the application update completed successfully.
		/// </summary>
		public event EventHandler<EventArgs> UpdateCompleted;
		#endregion // Events
	}
}
