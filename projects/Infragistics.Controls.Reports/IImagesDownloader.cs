/*
 * Declares an internal contract for downloading report images, either one at a time or as a batch,
 * with a completion event, a downloaded count, a per-image result lookup and a way to clear
 * downloaded images.
 */
using System;
using System.Collections.Generic;
using Infragistics.Reports.Instance;

namespace Infragistics.Controls.Reports
{
    internal interface IImagesDownloader
    {
        void DownloadImages(IEnumerable<Infragistics.Reports.Instance.Image> imagesToDownload);
        void DownloadImage(Infragistics.Reports.Instance.Image imageToDownload);
        event EventHandler<ImageDownloadEventArgs> DownloadCompleted;

        int DownloadedImagesCount { get; }
        ImageDownloadResult GetDownloadedImageResult(Image imageToDownload);
        void CleanDownloadedImages();
    }
}
