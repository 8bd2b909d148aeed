/*
 * Combines the outcomes of the individual file downloads into one overall status.
 */
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Updater
{
    public class UpdateDownloadResult
    {
        public UpdateDownloadStatus Status
        {
            get
            {
                // An empty list passes All, so no files means Succeeded. DownloadedFiles must not
                // be null.
                if (DownloadedFiles.All(x => x.Status == UpdateDownloadStatus.Succeeded))
                    return UpdateDownloadStatus.Succeeded;
                // InvalidHash takes precedence: one bad checksum and one connection error together
                // report InvalidHash.
                if (DownloadedFiles.Any(x => x.Status == UpdateDownloadStatus.InvalidHash))
                    return UpdateDownloadStatus.InvalidHash;
                if (DownloadedFiles.Any(x => x.Status == UpdateDownloadStatus.ConnectionError))
                    return UpdateDownloadStatus.ConnectionError;

                // Reached only when some files have a status other than these three, none of them
                // an error. That case also counts as success.
                return UpdateDownloadStatus.Succeeded;
            }
        }
        public List<DownloadedFile> DownloadedFiles { get; set; }
    }
}
