/*
 * Builds the view model behind the error dialog. It merges the caller's ErrorData with static
 * defaults for the titles and the Cancel, Retry and Ok actions, resolves the icon, and records an
 * analytics event for the dialog opening. Each action is wrapped in an ErrorActionViewModel, whose
 * Command closes the dialog, tracks the click and then runs the action. Whether a button shows
 * depends on the caller's unmerged data, while its text comes from the merged data. Toggling
 * ShowDetailChecked reports a change to DetailVisibility so the view can show or hide the detail
 * text.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Errors;

namespace Infragistics.Prototypes.Shell.Controls
{
	public class ErrorContentViewModel : INotifyPropertyChanged
	{
		public ErrorContentViewModel(Action close, ErrorData data)
		{
			_close = close;
			// Every display property reads the merged _data, while the button visibility checks
			// below read the caller's original data.
			_data = _Defaults.Merge(data);
			// A Default icon becomes Exclamation, and any other value is kept; None later
			// collapses the icon through IconVisibility.
			_icon = data.Icon == ErrorIcon.Default ? ErrorIcon.Exclamation : data.Icon;

			TrackDialogOpen();

			// A button is visible only if the caller supplied that action and it has an action to
			// run, so defaults alone give a label but no button. Cancel and Ok track a dismissal,
			// Report tracks a feedback submit, and Retry tracks nothing.
			Cancel = new ErrorActionViewModel(_close, (data.Cancel != null) && data.Cancel.HasAction, _data.Cancel, _data,TrackDismissError);
			Retry = new ErrorActionViewModel(_close, (data.Retry != null) && data.Retry.HasAction, _data.Retry, _data,()=> {});
			Ok = new ErrorActionViewModel(_close, (data.Ok != null) && data.Ok.HasAction, _data.Ok, _data,TrackDismissError);
			Report = new ErrorActionViewModel(_close, (data.Report != null) && data.Report.HasAction, _data.Report, _data,TrackSubmitFeedback);
			// CustomActions stays null when there are no other actions. Each custom action is
			// always visible and records no analytics.
			CustomActions = _data.Other == null ? null : _data.Other.Select(action => new ErrorActionViewModel(_close, true, action, _data, () => { })).ToArray();
		}

		public string Description
		{
			get { return _data.Description; }
		}

		public string Detail
		{
			get { return _data.Detail; }
		}

		public ErrorSeverity Severity
		{
			get { return _data.Severity; }
		}

		public Visibility DetailPanelVisibility
		{
			// The panel appears whenever Detail is non-null, so an empty string still shows it.
			get { return _data.Detail == null ? Visibility.Collapsed : Visibility.Visible; }
		}

		public Visibility DetailVisibility
		{
			get { return ShowDetailChecked ? Visibility.Visible : Visibility.Collapsed; }
		}

		public string DialogTitle
		{
			get { return _data.DialogTitle; }
		}

		public ErrorIcon Icon
		{
			get { return _icon; }
		}

		public Visibility IconVisibility
		{
			get { return _icon == ErrorIcon.None ? Visibility.Collapsed : Visibility.Visible; }
		}

		public ErrorActionViewModel Report { get; private set; }
		public ErrorActionViewModel Ok { get; private set; }
		public ErrorActionViewModel Cancel { get; private set; }
		public ErrorActionViewModel Retry { get; private set; }
		public ErrorActionViewModel[] CustomActions { get; private set; }

		public string ShortTitle
		{
			get { return _data.ShortTitle; }
		}

		/// <summary>
		/// The setter raises a change for DetailVisibility, the value derived from this flag, on
		/// every assignment, even when the value is unchanged.
		/// </summary>
		public bool ShowDetailChecked
		{
			get { return _showDetailChecked;}
			set
			{
				_showDetailChecked = value;
				if (PropertyChanged!=null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("DetailVisibility"));
				}
			}
		}

		/// <summary>
		/// These trackers are internal and static so that ErrorDialog can record a dismissal
		/// without holding a view model instance.
		/// </summary>
		internal static void TrackDialogOpen()
		{
			AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CUnhandledError, AnalyticsTracker.ABugDialogOpen);
		}

		internal static void TrackSubmitFeedback()
		{
			AnalyticsTracker.Track(AnalyticsTracker.CUnhandledError, AnalyticsTracker.ABugDialogFeedbackSubmit);
		}

		internal static void TrackDismissError()
		{
			AnalyticsTracker.Track(AnalyticsTracker.CUnhandledError, AnalyticsTracker.ABugDialogDismiss);
		}

		/// <summary>
		/// One static instance serves every dialog, and its values fill in whatever the caller's
		/// ErrorData leaves out. It defines no Report action, so Report text must come from the
		/// caller.
		/// </summary>
		private static readonly ErrorData _Defaults = new ErrorData
		{
			DialogTitle = SR.ErrorDialog_DefaultTitle,
			ShortTitle = SR.ErrorDialog_DefaultShortTitle,
			Cancel = new ErrorAction {Title = SR.ErrorDialog_Cancel, Tooltip = SR.ErrorDialog_Cancel},
			Retry = new ErrorAction {Title = SR.ErrorDialog_Retry, Tooltip = SR.ErrorDialog_RetryTooltip},
			Ok = new ErrorAction {Title = SR.ErrorDialog_Ok, Tooltip = SR.ErrorDialog_Ok}
		};

		private readonly Action _close;
		private readonly ErrorData _data;
		private readonly ErrorIcon _icon;
		private bool _showDetailChecked;

		/// <summary>
		/// Exposes one action's text, visibility and command to the view. It keeps the close,
		/// tracking and data references for building commands.
		/// </summary>
		public class ErrorActionViewModel
		{
			public ErrorActionViewModel(Action close, bool visible, ErrorAction action, ErrorData errorData, Action trackAction)
			{
				_close = close;
				_action = action;
				_trackAction = trackAction;
				_visible = visible;
				_errorData = errorData;
			}

			public ICommand Command
			{
				// Every read of the property creates a new ErrorCommand from the same stored
				// delegates and data.
				get { return new ErrorCommand(_close, _action, _errorData, _trackAction); }
			}

			public string Subtitle
			{
				get { return _action.Subtitle; }
			}

			public string Title
			{
				get { return _action.Title; }
			}

			public string ToolTip
			{
				get { return _action.Tooltip; }
			}

			public Visibility Visibility
			{
				get { return _visible ? Visibility.Visible : Visibility.Collapsed; }
			}

			private readonly ErrorAction _action;
			private readonly Action _trackAction;
			private readonly Action _close;
			private readonly bool _visible;
			private readonly ErrorData _errorData;
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
