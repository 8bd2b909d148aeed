using System;

namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// What the download of a report image gave: its bytes, or the error that stopped it.
    /// </summary>
    internal class ImageDownloadResult
    {
        public byte[] ImageBytes { get; set; }

        public Exception Error { get; set; }
    }
}
