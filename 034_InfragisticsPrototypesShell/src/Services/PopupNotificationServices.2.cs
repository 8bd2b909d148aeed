/*
 * Implements the notification service on top of the static PopupMessage popups. Every popup result
 * is turned into a NotificationResultEventArgs by GetNotificationResult before the caller's
 * callback runs. Error reports are passed on to the injected error handler service. Disposing
 * closes whatever popup is currently showing.
 */
using System;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Shell;

namespace Infragistics.Prototypes.Shell.Services
{
    public class PopupNotificationServices : INotificationServices, IDisposable
    {
        #region Fields

        private readonly IErrorHandlerServices _errorHandlerServices;

        #endregion // Fields

        //*****************************************************************************************

        #region | Constructor

        public PopupNotificationServices(IErrorHandlerServices errorHandlerServices)
        {
            _errorHandlerServices = errorHandlerServices;
        }

        #endregion // Constructor

        #region | Interface: INotificationServices

        public void CloseCurrent()
        {
            // When no popup is showing this does nothing.
            if (PopupMessage.IsShowing)
            {
                PopupMessage.CloseCurrent();
            }
        }

        public void ConfirmCancel(string text, Action<NotificationResultEventArgs> callback, bool includeNo = true)
        {
            // With includeNo true the popup offers yes, no and cancel; with false it offers yes
            // and cancel, matching the YesCancel case in Show.
            PopupMessage.ConfirmCancel(text, result => callback(GetNotificationResult(result)), includeNo);
        }

        public void Confirm(string text, Action<NotificationResultEventArgs> callback)
        {
            PopupMessage.Confirm(text, result => callback(GetNotificationResult(result)));
        }

        public void InformPopup(string text)
        {
            // Plain message with no callback, so the caller gets no result back.
            PopupMessage.Show(text);
        }

        public void WarningPopup(string text)
        {
            // Uses the same plain popup as InformPopup; nothing marks it as a warning.
            PopupMessage.Show(text);
        }

        public void Show(NotificationType type, string text, Action<NotificationResultEventArgs> callback)
        {
            // Inform maps to Show, YesNo to Confirm, YesNoCancel to ConfirmCancel with no, and
            // YesCancel to ConfirmCancel without no.
            switch (type)
            {
                case NotificationType.Inform:
                    PopupMessage.Show(text, result => callback(GetNotificationResult(result)));
                    break;

                case NotificationType.YesNo:
                    PopupMessage.Confirm(text, result => callback(GetNotificationResult(result)));
                    break;

                case NotificationType.YesNoCancel:
                    PopupMessage.ConfirmCancel(text, result => callback(GetNotificationResult(result)), true);
                    break;

                case NotificationType.YesCancel:
                    PopupMessage.ConfirmCancel(text, result => callback(GetNotificationResult(result)), false);
                    break;

                default:
                    // Any other NotificationType throws instead of showing anything.
                    throw new NotSupportedException();
            }
        }

        public void Error(DialogType type, ErrorData errorData)
        {
            // Errors go to the error handler service with no popup of this class involved.
            _errorHandlerServices.Show(type, errorData);
        }

        #endregion // Interface: INotificationServices

        //*****************************************************************************************

        #region | Disposable

        void IDisposable.Dispose()
        {
            // Disposal closes the current popup if one is showing.
            this.CloseCurrent();
            // The class has no finalizer here, so this call only stops a finalizer a subclass
            // might add.
            GC.SuppressFinalize(this);
        }

        #endregion // Disposable

        //*****************************************************************************************

        #region | Helpers

        private static NotificationResultEventArgs GetNotificationResult(PopupMessageResultEventArgs result)
        {
            // Flags are checked in the order cancel, no, ok, yes, so a result that sets more than
            // one maps to the first match; for example, cancel plus yes becomes Cancel.
            if (result.IsCancel)
            {
                return NotificationResultEventArgs.Cancel;
            }
            if (result.IsNo)
            {
                return NotificationResultEventArgs.No;
            }
            if (result.IsOk)
            {
                return NotificationResultEventArgs.Ok;
            }
            if (result.IsYes)
            {
                return NotificationResultEventArgs.Yes;
            }

            // A result with none of the four flags set is rejected.
            throw new ArgumentException(SR.Error_UnknownPopupMessageResultType, "result");
        }

        #endregion // Helpers
    }
}
