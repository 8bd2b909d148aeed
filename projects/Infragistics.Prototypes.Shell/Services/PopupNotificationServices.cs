/*
 * Implements notifications on top of the static PopupMessage control. Popup results are turned
 * into NotificationResultEventArgs before they reach the caller's callback. View-model-driven
 * dialogs open in a NotificationDialog window, and errors are passed to the injected
 * IErrorHandlerServices.
 */
using System;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.UX.Logging;
using PopupMessage = Infragistics.Prototypes.Controls.PopupMessage;

namespace Infragistics.Prototypes.Shell.Services
{
    public class PopupNotificationServices : INotificationServices, IDisposable
    {
        private readonly IErrorHandlerServices _errorHandlerServices;

        public PopupNotificationServices(IErrorHandlerServices errorHandlerServices)
        {
            _errorHandlerServices = errorHandlerServices;
        }

        public void CloseCurrent()
        {
            if (PopupMessage.IsShowing)
            {
                PopupMessage.CloseCurrent();
            }
        }

        public void ConfirmCancel(string text, Action<NotificationResultEventArgs> callback, bool includeNo = true)
        {
            PopupMessage.ConfirmCancel(text, result => callback.Invoke(GetNotificationResult(result)), includeNo);
        }

        public void Confirm(string text, Action<NotificationResultEventArgs> callback)
        {
            PopupMessage.Confirm(text, result => callback.Invoke(GetNotificationResult(result)));
        }

        public void InformPopup(string text)
        {
            PopupMessage.Show(text);
        }

        public void WarningPopup(string text)
        {
            PopupMessage.Show(text);
        }

        /// <summary>
        /// ConfirmCancel and ConfirmWithoutNo use the same popup and differ only in the includeNo
        /// flag, true and false. An unlisted type throws NotSupportedException.
        /// </summary>
        public void Show(NotificationType type, string text, Action<NotificationResultEventArgs> callback)
        {
            switch (type)
            {
                case NotificationType.Inform:
                    PopupMessage.Show(text, result => callback.Invoke(GetNotificationResult(result)));
                    break;

                case NotificationType.Confirm:
                    PopupMessage.Confirm(text, result => callback.Invoke(GetNotificationResult(result)));
                    break;

                case NotificationType.ConfirmCancel:
                    PopupMessage.ConfirmCancel(text, result => callback.Invoke(GetNotificationResult(result)), true);
                    break;

                case NotificationType.ConfirmWithoutNo:
                    PopupMessage.ConfirmCancel(text, result => callback.Invoke(GetNotificationResult(result)), false);
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        public void Show(DialogType type, NotificationDialogViewModel viewModel)
        {
            switch (type)
            {
                case DialogType.Window:
                    var dialog = new NotificationDialog();

                    // The view model's Close event closes the window, so the view model decides
                    // when the dialog goes away.
                    viewModel.Close += () => dialog.Close();

                    dialog.DataContext = viewModel;
                    dialog.ShowDialog(false);
                    // A window close attempted while the view model's IsClosed is false is
                    // cancelled and run instead as viewModel.Close.Execute on the UI thread. This
                    // way, closes started from the window also go through the view model. The
                    // handler is attached only after ShowDialog has been called.
                    dialog.Closing += (sender, e) =>
                    {
                        if (!viewModel.IsClosed)
                        {
                            e.Cancel = true;
                            UIElementExtensions.RunOnUi(() => viewModel.Close.Execute(), true);
                        }
                    };
                    break;

                case DialogType.Sidebar:
                    throw new NotSupportedException();

                default:
                    throw new NotSupportedException();
            }
        }

        public void Error(DialogType type, ErrorData errorData)
        {
            _errorHandlerServices.Show(type, errorData);
        }

        #region IDisposable

        /// <summary>
        /// This is an explicit implementation, reachable only through IDisposable. Disposing closes
        /// any popup still showing.
        /// </summary>
        void IDisposable.Dispose()
        {
            CloseCurrent();
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Flags are tested in the order Cancel, No, Ok, Yes, and the first true one wins, so a
        /// result with both IsCancel and IsOk set maps to Cancel. A result with none of them set
        /// throws ArgumentException.
        /// </summary>
        private static NotificationResultEventArgs GetNotificationResult(PopupMessageResultEventArgs result)
        {
            if (result.IsCancel) { return NotificationResultEventArgs.Cancel; }
            if (result.IsNo) { return NotificationResultEventArgs.No; }
            if (result.IsOk) { return NotificationResultEventArgs.Ok; }
            if (result.IsYes) { return NotificationResultEventArgs.Yes; }
            throw new ArgumentException(SR.Error_UnknownPopupMessageResultType, "result");
        }
    }
}
