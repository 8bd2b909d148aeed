using System;

namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    /// <summary>
    /// A view model that implements this interface will let external code know that it is being removed
    /// </summary>
    public interface IRemoveAwareNotice
    {
        /// <summary>
        /// The event arguments carry nothing beyond the sender, which identifies the removed
        /// notice.
        /// </summary>
        event EventHandler<EventArgs> NoticeRemoved;
    }
}
