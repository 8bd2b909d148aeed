/*
 * Turns error reports from the preview into user notifications. A navigation target screen that
 * cannot be found shows an inform popup, and every other kind of error is ignored.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Player
{
    public class PlayerErrorHandler : IErrorHandler
    {
        private readonly INotificationServices _notificationServices;

        public PlayerErrorHandler(INotificationServices notificationServices)
        {
            _notificationServices = notificationServices;
        }

        /// <summary>
        /// Handles the report of an error
        /// </summary>
        /// <param name="kind">Kind of error</param>
        /// <param name="data">Error data</param>
        public void Handle(ErrorKind kind, ErrorData data)
        {
            // Kinds without a case leave the switch without any notification.
            switch (kind)
            {
                case ErrorKind.NavigateTargetScreenNotFound:
                    _notificationServices.InformPopup(SR.MissingScreenMessage);
                    break;
            }
        }
    }
}
