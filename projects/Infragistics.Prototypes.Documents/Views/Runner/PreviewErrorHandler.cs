/*
 * Shows a popup through the notification service when previewing a view hits a missing navigation
 * target screen. Every other error kind falls through the switch and is ignored without any
 * message.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Runner
{
    public class PreviewErrorHandler : IErrorHandler
    {
        private readonly INotificationServices _notificationServices;
        public PreviewErrorHandler(INotificationServices notificationServices)
        {
            _notificationServices = notificationServices;
        }

        public void Handle(ErrorKind kind, ErrorData data)
        {
            switch (kind)
            {
                case ErrorKind.NavigateTargetScreenNotFound:
                    _notificationServices.InformPopup(SR.PreviewErrorHandlerNavigationTargetScreenNotFound);
                    break;
            }
        }
    }
}
