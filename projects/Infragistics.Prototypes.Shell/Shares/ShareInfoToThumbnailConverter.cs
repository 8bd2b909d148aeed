/*
 * Turns a share view model into an image source for a thumbnail binding. Shares without a password
 * return their thumbnail URI for the image to fetch itself; password-protected ones get a
 * BitmapImage that is filled in asynchronously from a stream fetched with the password. The
 * conversion is one-way.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Shares
{
    public class ShareInfoToThumbnailConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var shareInfo = value as ShareInfoViewModel;
            if (shareInfo == null)
            {
                return null;
            }

            // A plain URI cannot carry the password, so only unprotected shares are given the URL
            // directly.
            if (string.IsNullOrEmpty(shareInfo.SharePassword))
            {
                return shareInfo.ThumbUrl;
            }
            else
            { 
                var bitmapImage = new BitmapImage();
                // The returned task is not awaited: the empty bitmap goes back to the binding at
                // once and receives its pixels when the stream arrives.
                LoadImageData(bitmapImage, shareInfo);
                return bitmapImage;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static async Task LoadImageData(BitmapImage image, ShareInfoViewModel share)
        {
            try
            {
                var imageStream = await share.ThumbStream;
                image.SetSource(imageStream);
            }
            catch (Exception e)
            {
                _Log.Debug(e, "Failed to load password protected thumbnail: '{0}'.", share.ThumbUrl);
                // On failure the image is given an empty stream and the error is only logged at
                // debug level.
                image.SetSource(new MemoryStream(new byte[0]));
            }
        }

        private static readonly ILog _Log = global::Infragistics.UX.Logging.Log.GetLogger(typeof(ShareInfoToThumbnailConverter));
    }
}
