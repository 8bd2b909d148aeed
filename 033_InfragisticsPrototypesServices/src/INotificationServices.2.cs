namespace Infragistics.Prototypes.Services
{
    using System;

    using Infragistics.Prototypes.Services.Errors;

    /// <summary>
    /// Defines a simple, in-application notification service to subscribe to for the purpose
    /// of notifying individual views or displaying confirmation notifications to the user.
    /// </summary>
    public interface INotificationServices
    {
        /// <summary>
        /// Closes the current notification.
        /// </summary>
        void CloseCurrent();

        /// <summary>
        /// Displays confirm type message to the user with both yes, no, and cancel actions.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="includeNo"></param>
        void ConfirmCancel(string text, Action<NotificationResultEventArgs> callback, bool includeNo = true);

        /// <summary>
        /// Displays confirm type message to the user with yes/no buttons.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="callback">The callback.</param>
        void Confirm(string text, Action<NotificationResultEventArgs> callback);

        /// <summary>
        /// Displays an informational message to the user with a yes/no/cancel actions.
        /// </summary>
        /// <param name="text">The text.</param>
        void InformPopup(string text);

        /// <summary>
        /// Displays a warning information message to the user with a yes/no/cancel actions.s
        /// </summary>
        /// <param name="text">The text.</param>
        void WarningPopup(string text);

        /// <summary>
        /// Displays the provided message to the user as <see cref="NotificationType"/> kind.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="text">The text.</param>
        /// <param name="callback">The callback.</param>
        void Show(NotificationType type, string text, Action<NotificationResultEventArgs> callback);

        /// <summary>
        /// Shows the unhandled exception message to the user.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="errorData">The error data.</param>
        void Error(DialogType type, ErrorData errorData);
    }
}
