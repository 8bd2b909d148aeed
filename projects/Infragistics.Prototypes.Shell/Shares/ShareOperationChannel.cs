/*
 * Runs an asynchronous share operation and converts any exception it throws into a logged error.
 * The error is either shown in a connection-error dialog or passed straight to the caller's error
 * callback. Execute catches each known share exception type and passes its operation, numeric code
 * and request id to ShowDialogInternal. That method decides between the dialog and the callback,
 * and can attach a support-report action. Prepare must supply the help/about view model before any
 * report action runs, because the report text is built from it. The dialog's view model carries
 * the operation, code, title and commands, and the adapter exposes Execute through the channel
 * interface.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Shares
{
    public class ShareOperationChannel
    {
        /// <summary>
        /// Shared by all calls; it is set by Prepare and read only when a report action is invoked.
        /// </summary>
        static HelpAboutViewModel _HelpAboutViewModel;

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ConnectionViewModel));

        public static void Prepare(HelpAboutViewModel helpAboutViewModel)
        {
            _HelpAboutViewModel = helpAboutViewModel;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it; they learn about failures only
        /// through the callbacks. The specific share exception types are caught before the general
        /// ones, so each keeps its own code and request id.
        /// </summary>
        public static async void Execute(Func<Task> doTask, Action<int> onError = null, Action<string> onReport = null, Func<int, bool> showErrors = null)
        {
            try
            {
                await doTask();
            }
            catch (ShareAssetException e)
            {
                _Log.Warn(e, "Error with file about to be shared.");
                // Only asset errors pass the file name, which the dialog receives as its first
                // message parameter.
                ShowDialogInternal(operation: e.Operation, errorCode: (int)e.ErrorCode, errorCodeString: e.ErrorCode.ToString(), requestId: e.RequestId, onError: onError, onReport: onReport, showErrors: showErrors, messageParam1: e.FileName);
            }
            catch (ShareOperationException<ShareError> e)
            {
                _Log.Error(e, "Error on share to indigodesgined.");
                ShowDialogInternal(operation: e.Operation, errorCode: (int)e.ErrorCode, errorCodeString: e.ErrorCode.ToString(), requestId: e.RequestId, onError: onError, onReport: onReport, showErrors: showErrors);
            }
            catch (ShareOperationException<LocalShareError> e)
            {
                _Log.Error(e, "Local share has failed.");
                ShowDialogInternal(operation: e.Operation, errorCode: (int)e.ErrorCode, errorCodeString: e.ErrorCode.ToString(), requestId: e.RequestId, onError: onError, onReport: onReport, showErrors: showErrors);
            }
            catch (ShareOperationException<ShareGeneralError> e)
            {
                if (e.ErrorCode ==  ShareGeneralError.NotSupportWebApi)
                {
                    _Log.Error(e, "Unsupported API for indigodesgined.");
                }
                else if(e.ErrorCode == ShareGeneralError.CanNotDefineKey)
                {
                    _Log.Error(e, "Can't find share key.");
                }
                else
                {
                    _Log.Error(e, "Error connecting to indigodesgined.");
                }
                ShowDialogInternal(operation: e.Operation, errorCode: (int)e.ErrorCode, errorCodeString: e.ErrorCode.ToString(), requestId: e.RequestId, onError: onError, onReport: onReport, showErrors: showErrors);
            }
            catch (ShareOperationException<ClaimError> e)
            {
                _Log.Error(e, "Error claiming share.");
                ShowDialogInternal(operation: e.Operation, errorCode: (int)e.ErrorCode, errorCodeString: e.ErrorCode.ToString(), requestId: e.RequestId, onError: onError, onReport: onReport, showErrors: showErrors);
            }
            catch (OperationCanceledException)
            {
                _Log.Info("Share canceled.");
                if (onError != null)
                {
                    onError((int)ShareErrors.Canceled);
                }
            }
            catch (WebException webException)
            {
                // A web request aborted by cancellation is handled like an
                // OperationCanceledException. Other web failures are reported as an unknown error
                // with no request id.
                if (webException.Status == WebExceptionStatus.RequestCanceled)
                {
                    _Log.Info("Share canceled.");
                    if (onError != null)
                    {
                        onError((int)ShareErrors.Canceled);
                    }
                    return;
                }
                _Log.Error(webException, "Unkown error connecting to indigodesgined.");
                ShowDialogInternal(ShareOperation.Unknown, (int)ShareGeneralError.UnkownError, ShareGeneralError.UnkownError.ToString(), null, onError: onError, onReport: onReport, showErrors: showErrors);
            }
            catch (Exception e)
            {
                _Log.Error(e, "Unkown error connecting to indigodesgined.");
                ShowDialogInternal(ShareOperation.Unknown, (int)ShareGeneralError.UnkownError, ShareGeneralError.UnkownError.ToString(), null, onError: onError, onReport: onReport, showErrors: showErrors);
            }
        }

        /// <summary>
        /// With no showErrors filter every error opens the dialog. With a filter, only codes it
        /// accepts open the dialog, and the rest go straight to onError. When the dialog is shown,
        /// onError is passed as its close action with the same code.
        /// </summary>
        static void ShowDialogInternal(ShareOperation operation, int errorCode, string errorCodeString, string requestId, Action<int> onError, Action<string> onReport, Func<int, bool> showErrors, string messageParam1 = null)
        {
            _Log.Info(string.Format("Processing error on share operation {0}, error code {1}, requestid {2}", operation.ToString(), errorCodeString, requestId == null ? "<none>" : requestId));

            Action reportAction = null;
            // No report option is offered for an invalid-user error, even when a report callback
            // was supplied.
            if (onReport != null && errorCode != (int)ShareErrors.InvalidUser)
            {
                reportAction = () =>
                {
                    var info = _HelpAboutViewModel.AllInfo + "\nErrorCode: " + errorCodeString + "\nRequestId: " + (requestId == null ? "<none>" : requestId);
                    onReport(info);
                };
            }
            if (showErrors == null || showErrors(errorCode))
            {
                ConnectionError.ShowDialog(new ConnectionErrorDialogViewModel(operation, errorCode, onError != null
                    ? (Action)(() => onError(errorCode))
                    : null, reportAction, messageParam1));
            }
            else
            {
                if (onError != null)
                {
                    onError(errorCode);
                }
            }
        }
    }

    /// <summary>
    /// Holds the data for the connection-error dialog. The close action and the optional report
    /// command come from ShowDialogInternal. The title can be set from the view through the
    /// SetTitle command.
    /// </summary>
    public class ConnectionErrorDialogViewModel : ViewModelBase
    {
        private readonly ShareOperation _operation;
        private readonly int _errorCode;
        private readonly Action _onClose;
        private string _title;

        public ConnectionErrorDialogViewModel(ShareOperation operation, int errorCode, Action onClose, Action onReport, string messageParam1)
        {
            _operation = operation;

            _errorCode = errorCode;
            _onClose = onClose;
            MessageParam1 = messageParam1;
            SetTitle = new RelayCommand<string>(title => Title = title);
            // Report stays null when no report action was given, so the view has no report command
            // to bind to.
            if (onReport != null)
            {
                Report = new RelayCommand(onReport);
            }
        }

        public ICommand SetTitle { get; private set; }

        public ICommand Report { get; private set; }
        
        public string MessageParam1 { get; private set; }

        public string Title
        {
            get { return _title; }
            set { SetValue(ref _title, value, "Title"); }
        }

        public int ErrorCode
        {
            get { return _errorCode; }
        }

        public ShareOperation Operation
        {
            get { return _operation; }
        }

        public Action OnClose
        {
            get { return _onClose; }
        }
    }

    /// <summary>
    /// Forwards to the static channel without a showErrors filter, so every error from these
    /// callers opens the dialog.
    /// </summary>
    public class ShareOperationChannelAdapter : IShareOperationChannel
    {
        public void Execute(Func<Task> doTask, Action<int> onError = null, Action<string> onReport = null)
        {
            ShareOperationChannel.Execute(doTask, onError, onReport);
        }
    }
}
