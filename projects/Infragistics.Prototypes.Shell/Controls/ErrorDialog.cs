/*
 * A child window that presents an error. The long constructor packs its arguments into ErrorData
 * and passes it to the main constructor. That constructor installs an ErrorContentViewModel, using
 * this window's Close as the close action, and binds the background to Severity. A static flag
 * makes ShowDialog open one instance at a time unless forced. The flag is cleared in OnClosed, and
 * a Cancel dismissal records an analytics event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services.Errors;

namespace Infragistics.Prototypes.Shell.Controls
{
	public partial class ErrorDialog : ExtendedChildWindow
	{
        /// <summary> Controls whether only one instance of the error is opened at a time  </summary>
        private static bool _IsInstanceOpen;

		public ErrorDialog(
			Type errorType,
			Enum code,
			ErrorSeverity severity = ErrorData.DefaultSeverity,
			ErrorIcon icon = ErrorData.DefaultErrorIcon,
			string dialogTitle = null,
			string shortTitle = null,
			string description = null,
			string detail = null,
			Exception error = null,
			Action<ErrorData> ok = null,
			string okTitle = null,
			Action<ErrorData> retry = null,
			string retryTitle = null,
			Action<ErrorData> cancel = null,
			string cancelTitle = null
			)			: this(
					new ErrorData(
						errorType,
						code,
						severity,
						icon,
						dialogTitle,
						shortTitle,
						description,
						detail,
						error,
						ok: ok,
						okTitle: okTitle,
						retry: retry,
						retryTitle: retryTitle,
						cancel: cancel,
						cancelTitle: cancelTitle))
		{
		}

		public ErrorDialog(
			ErrorData errorData
			)
		{
			InitializeComponent();
			// Passing Close makes every action button close this window before its action runs.
			DataContext = new ErrorContentViewModel(Close, errorData);
			// The binding reads Severity from the DataContext set above. The converter is looked
			// up in Resources, which is only filled after InitializeComponent.
			SetBinding(
				BackgroundProperty,
				new Binding("Severity")
				{
					Converter = Resources["SeverityBackgroundConverter"] as IValueConverter
				});

            // The Closed handler is attached only when the error data carries a close callback,
            // which then runs each time the window closes.
            if (errorData.Close != null)
            {
                Closed += (sender, e) =>
                {
                    errorData.Close.Invoke();                   // invoke the close action the provided error data
                    _IsInstanceOpen = false;
                };
            }

		}

        public void ShowDialog(bool forced=false)
        {
            // On the first call the flag is false, so it is set and the window shows; a second
            // call while that window is open does nothing. Passing forced=true shows the window
            // regardless of the flag.
            if (!_IsInstanceOpen || forced)
            {
                _IsInstanceOpen = true;
                Show();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // The flag is cleared on every close, whether or not a close callback was supplied.
            _IsInstanceOpen = false;        
            base.OnClosed(e);
        }

        protected override void OnDismiss(global::Infragistics.Prototypes.Controls.DismissEventArgs e)
        {
            base.OnDismiss(e);
            // Only Cancel dismissals are tracked here; button clicks are tracked through their
            // ErrorCommand.
            if (e.DismissAction == DismissAction.Cancel)
            {
                ErrorContentViewModel.TrackDismissError();
            }
        }

	}
}
