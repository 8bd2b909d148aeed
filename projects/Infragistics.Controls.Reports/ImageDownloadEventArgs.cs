using System;

namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// Tells that the download of a report image finished.
    /// </summary>
    internal class ImageDownloadEventArgs : EventArgs
    {
        public ImageDownloadEventArgs(Infragistics.Reports.Instance.Image image, ImageDownloadResult result)
        {
            this.Image = image;
            this.Result = result;
        }

        public Infragistics.Reports.Instance.Image Image { get; private set; }

        public ImageDownloadResult Result { get; private set; }
    }
}
