/*
 * Kinds of notification, including button sets, that the notification service's Show method
 * displays.
 */
namespace Infragistics.Prototypes.Services
{
    public enum NotificationType
    {
        YesNo=0,
        YesNoCancel,
        Inform,
        YesCancel,
        Warning,
        Confirm,
        ConfirmCancel,
        ConfirmWithoutNo
    }
}
