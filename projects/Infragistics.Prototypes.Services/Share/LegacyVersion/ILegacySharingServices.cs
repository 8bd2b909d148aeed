/*
 * Every member except IsLegacy returns a task; ReplaceShare and DeleteShare take the Project
 * together with the share id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Share.LegacyVersion
{
    /// <summary>
    /// Replaces, reads and deletes the shares made with the older share service.
    /// </summary>
    public interface ILegacySharingServices
    {
        bool IsLegacy(string shareUrl);

        /// <summary>
        /// Progress handler, password, start point and options all default to null, and the task
        /// yields a string.
        /// </summary>
        Task<string> ReplaceShare(Project project, string shareId, IEnumerable<SharedItem> sharedItems, ProgressHandler<SharingStage> progressHandler = null, string password = null, DocRef startPoint = null, ShareOptions options = null);

        Task<Stream> GetShareReource(Uri location, string password);

        Task<bool> DeleteShare(Project project, string shareId);
    }
}
