namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Represents a notice that will be shown to the user.
    /// </summary>
    public interface IDesignerNotice
    {
        /// <summary>
        /// Gets an object that can be used for referencing this notice.
        /// </summary>
        object Handle
        {
            // The Handle identifies the notice across calls; Area fixes where it is displayed.
            get;
        }

        /// <summary>
        /// Gets a <see cref="NotificationArea"/> where this notice will be displayed.
        /// </summary>
        NotificationArea Area
        {
            get;
        }
    }
}
