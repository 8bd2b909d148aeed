/*
 * Shows an error to the user as a modal ErrorDialog. The error data is first merged with the
 * configured entry for its type and code, and then every exception in its chain is appended to
 * Detail. If the dialog fails to open, a second attempt is queued on the dispatcher, and a plain
 * MessageBox with the description and detail is the last fallback. Only DialogType.Window is
 * handled; other types throw NotSupportedException.
 */
using System;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Services
{
	[LocalizationRequired(false)]
	public class ErrorHandlerServices : IErrorHandlerServices
	{
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ErrorHandlerServices));

		private readonly ErrorHandlerConfig _config;

		public ErrorHandlerServices(ErrorHandlerConfig config)
		{
			_config = config;
		}

		public void Show<TError>(DialogType type, TError errorCode) where TError : struct
		{
			// Looks up the configured ErrorData for the code and then shows it the same way as a
			// passed-in ErrorData.
			Show(type, _config.Get(errorCode));
		}

		public void Show(DialogType type, ErrorData errorData)
		{
			errorData = _config.Merge(errorData.ErrorType, errorData.Code, errorData);

			if (errorData.Exception != null)
			{
				// Walks from the outer exception inward, so an exception with one inner exception
				// appends two Message/Stack Trace blocks, outer first.
				for (var exception = errorData.Exception; exception != null; exception = exception.InnerException)
				{
					errorData.Detail += Environment.NewLine +
										"Message: " + exception.Message + Environment.NewLine +
										"Stack Trace: " + Environment.NewLine + exception.StackTrace + Environment.NewLine;
				}
			}

			Action backup = null;

			switch (type)
			{
				case DialogType.Window:
					var dialog = new ErrorDialog(errorData);
					try
					{
						dialog.ShowDialog(false);
					}

					catch (Exception)
					{
						var dispatcher = System.Windows.Deployment.Current.Dispatcher;

						// Let's not create a new closure with anonymous method
						if (backup == null)
						{
							backup = () =>
										{
											try
											{
												dialog.ShowDialog(true);
											}
											catch (Exception e2)
											{
												_Log.Error(e2, "Unable to show ErrorDialog => showing MessageBox");


												System.Windows.MessageBox.Show(errorData.Description + Environment.NewLine + errorData.Detail);
												dialog.Close();
											}
										};
						}

						dispatcher.BeginInvoke(backup);
						dialog.Close();
					}
					
					break;

				case DialogType.Sidebar:
					throw new NotSupportedException();

				default:
					throw new NotSupportedException();
			}
		}
	}
}
