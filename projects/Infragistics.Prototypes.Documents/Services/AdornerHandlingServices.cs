using System;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// Provides the way to notiry framework about the events required adorner hadnling
    /// </summary>
    public class AdornerHandlingServices
    {
        /// <summary>
        /// Adorner which is responsible for the behaviour of designer in visual aspect
        /// </summary>
        public const string SelectionAdorner = "SelectionAdorner";

        /// <summary>
        /// Adorner which is responsible for representation of invitation to add first code
        /// </summary>
        public const string BlankScreenInvitation = "BlankScreenInvitation";

        /// <summary>
        /// Adorner, which represents connectors of certain element
        /// </summary>
        public const string SelectionAdornerControlPoints = "SelectionAdornerControlPoints";

        /// <summary>
        /// Adorner, which is used to edit properties
        /// </summary>
        public const string PropertyEditorAdorner = "PropertyEditorAdorner";

        /// <summary>
        /// Notiries provider, that some adorner should not be shown.
        /// </summary>
        /// <param name="adornerType">Type of adorner</param>
        public void HideAdorner(string adornerType)
        {
            // With no subscribers the request is silently dropped.
            if (AdornerHid != null)
            {
                AdornerHid(this, new AdornerToHideEventArgs(adornerType));
            }
        }

        /// <summary>
        /// Provider is notified that adorner should be showned
        /// </summary>
        /// <param name="adornerType">Type of adorner</param>
        public void ShowAdorner(string adornerType)
        {
            if (AdornerShown != null)
            {
                // Uses the hide event-args type for show as well; receivers tell the two apart
                // only by which event fired.
                AdornerShown(this, new AdornerToHideEventArgs(adornerType));
            }
        }

        /// <summary>
        /// Event, which is fired, when some adorner is to be hid
        /// </summary>
        public event EventHandler<AdornerToHideEventArgs> AdornerHid;

        /// <summary>
        /// Event, which is fired, when some adorner is to be shown
        /// </summary>
        public event EventHandler<AdornerToHideEventArgs> AdornerShown;
    }
}
