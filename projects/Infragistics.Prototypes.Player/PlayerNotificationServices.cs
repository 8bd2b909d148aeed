/*
 * Implements the notification services for the player on top of the static PopupMessage popup.
 * Each text goes through WrapText before display, and popup results are mapped back to
 * NotificationResultEventArgs. PopupMessage ignores a new request while one popup is open. A call
 * made here during that time shows nothing, and its callback never runs.
 */
using Infragistics.Prototypes.Player.Popups;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Errors;

namespace Infragistics.Prototypes.Player
{
    public partial class PlayerNotificationServices : INotificationServices
    {
        /// <summary>
        /// Closes the current active dialog.
        /// </summary>
        public void CloseCurrent()
        {
            // PopupMessage.CloseCurrent dereferences the current message, so it is only called
            // while a popup is showing. Closing this way reports Cancel.
            if (PopupMessage.IsShowing)
            {
                PopupMessage.CloseCurrent();
            }
        }

        /// <summary>
        /// Shows a Popup Inform dialog
        /// </summary>
        /// <param name="text">Dialog text</param>
        public void InformPopup(string text)
        {
            // Informs and warnings both appear as the same OK popup.
            PopupMessage.Show(WrapText(text));
        }

        /// <summary>
        /// Shows a Popup Warning dialog.
        /// </summary>
        /// <param name="text">Dialog text</param>
        public void WarningPopup(string text)
        {
            PopupMessage.Show(WrapText(text));
        }

        public void Confirm(string text, System.Action<NotificationResultEventArgs> callback)
        {
            // Shows a Yes/No popup. Dismissing it without a button press reaches the callback as
            // Cancel.
            PopupMessage.Confirm(WrapText(text), r => callback(ToNotificationResult(r)));
        }

        public void ConfirmCancel(string text, System.Action<NotificationResultEventArgs> callback, bool includeNo = true)
        {
            // Always shows Yes, No and Cancel buttons.
            PopupMessage.ConfirmCancel(WrapText(text), r => callback(ToNotificationResult(r)));
        }

        /// <summary>
        /// Yes/No types ask with a confirm popup, Yes/No/Cancel types with a confirm-cancel popup;
        /// the others show an OK popup.
        /// </summary>
        public void Show(NotificationType type, string text, System.Action<NotificationResultEventArgs> callback)
        {
            // Wraps the callback so that a null callback is allowed. Any type not listed below
            // falls to a single OK button.
            System.Action<PopupMessageResultEventArgs> done = r => { if (callback != null) callback(ToNotificationResult(r)); };
            switch (type)
            {
                case NotificationType.YesNo:
                case NotificationType.Confirm:
                    PopupMessage.Confirm(WrapText(text), done);
                    break;
                case NotificationType.YesNoCancel:
                case NotificationType.ConfirmCancel:
                    PopupMessage.ConfirmCancel(WrapText(text), done);
                    break;
                default:
                    PopupMessage.Show(WrapText(text), done);
                    break;
            }
        }

        /// <summary>
        /// The player shows every error as a popup with its description.
        /// </summary>
        public void Error(DialogType type, ErrorData errorData)
        {
            // Only the error's description is shown. The dialog type does not change the popup.
            PopupMessage.Show(WrapText(errorData.Description));
        }

        public void Show(DialogType type, NotificationDialogViewModel viewModel)
        {
            // The player has no view-model dialogs, so this overload always throws.
            throw new System.NotSupportedException();
        }

        private static NotificationResultEventArgs ToNotificationResult(PopupMessageResultEventArgs result)
        {
            // PopupMessage results are shared singletons compared by reference. Anything that is
            // not Yes, No or Cancel, including Ok, maps to Ok.
            return result.IsYes ? NotificationResultEventArgs.Yes
                : result.IsNo ? NotificationResultEventArgs.No
                : result.IsCancel ? NotificationResultEventArgs.Cancel
                : NotificationResultEventArgs.Ok;
        }

        /// <summary>
        /// Every text shown by this service passes through SR.PlayerErrorTextWrap, so all popups
        /// share one text format.
        /// </summary>
        private string WrapText(string text)
        {
            return SR.PlayerErrorTextWrap(text);
        }
    }
}
