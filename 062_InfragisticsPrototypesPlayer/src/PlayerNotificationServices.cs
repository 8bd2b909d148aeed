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
            // PopupMessage.CloseCurrent assumes an open popup, so this checks first.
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
            // While another popup is open this call does nothing, because PopupMessage.Show keeps
            // only one popup at a time.
            PopupMessage.Show(WrapText(text));
        }

        /// <summary>
        /// Shows a Popup Warning dialog.
        /// </summary>
        /// <param name="text">Dialog text</param>
        public void WarningPopup(string text)
        {
            // This is the same as InformPopup: both show an OK popup with the wrapped text.
            PopupMessage.Show(WrapText(text));
        }

        private string WrapText(string text)
        {
            return SR.PlayerErrorTextWrap(text);
        }
    }
}
