/*
 * Declares calls that show, confirm or close notifications and popups; the confirm and Show
 * overloads report the user's answer through a NotificationResultEventArgs callback.
 */
using System;

using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Services
{
    public interface INotificationServices
    {
        void CloseCurrent();
        void ConfirmCancel(string text, Action<NotificationResultEventArgs> callback, bool includeNo = true);
        void Confirm(string text, Action<NotificationResultEventArgs> callback);
        void InformPopup(string text);
        void WarningPopup(string text);
        /// <summary>
        /// Show has two overloads: this one takes a NotificationType and a callback, the other a
        /// DialogType and a prepared view model.
        /// </summary>
        void Show(NotificationType type, string text, Action<NotificationResultEventArgs> callback);
        void Error(DialogType type, ErrorData errorData);
        void Show(DialogType type, NotificationDialogViewModel viewModel);
    }
}
