/*
 * Shows error dialogs built from ErrorData. Incoming data is first merged with the configured
 * entry for its type and code. Any exception chain is then appended to Detail. A modal ErrorDialog
 * is tried first; if that throws, a second try in a new window is queued on the dispatcher, and if
 * that also fails a plain MessageBox is shown.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Services
{
    [LocalizationRequired(false)]
    public class ErrorHandlerServices : IErrorHandlerServices
    {
        #region Fields

        private readonly ErrorHandlerConfig _config;

        #endregion // Fields

        //*****************************************************************************************

        #region | Constructor

        public ErrorHandlerServices(ErrorHandlerConfig config)
        {
            _config = config;
        }

        #endregion // Constructor

        #region | Interface: IErrorHandlerServices

        public void Show<TError>(DialogType type, TError errorCode) where TError : struct
        {
            // The error code is resolved to its configured ErrorData, and the call continues
            // through the ErrorData overload.
            Show(type, _config.Get<TError>(errorCode));
        }

        public void Show(DialogType type, ErrorData errorData)
        {
            // The merged result replaces the argument, so the rest of the method works on the
            // configured values combined with the passed ones.
            errorData = _config.Merge(errorData.ErrorType, errorData.Code, errorData);

            if (errorData.Exception != null)
            {
                // Walks from the outer exception through each InnerException. An exception
                // wrapping one inner exception adds two message and stack trace blocks to Detail,
                // outermost first.
                for (Exception exception = errorData.Exception; exception != null; exception = exception.InnerException)
                {
                    errorData.Detail += Environment.NewLine
                                        + "Message: " + exception.Message + Environment.NewLine
                                        + "Stack Trace: " + Environment.NewLine + exception.StackTrace +
                                        Environment.NewLine;
                }
            }

            Action showDialogInNewWindow = null;

            switch (type)
            {
                case DialogType.Growl:
                    // Growl dialogs throw, after Detail has already been extended.
                    throw new NotSupportedException();

                case DialogType.Modal:
                    var dialog = new ErrorDialog(errorData);

                    try
                    {
                        // The first attempt passes false; the retry passes true.
                        dialog.ShowDialog(false);
                    }
                    catch (Exception)
                    {
                        // On failure the same dialog object is shown again later through the
                        // dispatcher, not synchronously inside this catch.
                        var dispatcher = Deployment.Current.Dispatcher;
                        if (showDialogInNewWindow == null)
                        {
                            showDialogInNewWindow = () =>
                            {
                                try
                                {
                                    dialog.ShowDialog(true);
                                }
                                catch (Exception innerException)
                                {
                                    // If the second attempt also fails, the error is logged and
                                    // the description and detail are shown in a MessageBox, so the
                                    // user still sees the error.
                                    _Log.Error(innerException, "Unable to show ErrorDialog => showing MessageBox");

                                    MessageBox.Show(errorData.Description + Environment.NewLine + errorData.Detail);

                                    dialog.Close();
                                }
                            };
                        }
                        dispatcher.BeginInvoke(showDialogInNewWindow);
                        // The failed first dialog is closed right away, before the queued retry
                        // runs.
                        dialog.Close();
                    }

                    break;

                default:
                    // Any other dialog type throws.
                    throw new NotSupportedException();
            }
        }

        #endregion // Interface: IErrorHandlerServices

        //*****************************************************************************************

        #region | Members

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ErrorHandlerServices));

        #endregion // Members
    }
}
