/*
 * Measures the pixel width of text with a TextBlock built on the UI dispatcher thread. Callers on
 * other threads queue the work there and block until it completes.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Documents.Reports.Utils
{
    internal class FontMeasure
    {
        private static TextBlock _textBlock;

        public static double SizeInPixels(string c, FontFamily fontFamily, int fontSize, FontWeight fw, FontStyle fs)
        {
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                return SizeInPixelsInternal(fontFamily, fontSize, fw, fs, c);
            }
            else
            {
                // The caller blocks with no timeout until the dispatcher runs the queued work. The
                // lambda writes result before calling Set, so the value is in place when it is
                // read.
                ManualResetEvent doneInUi = new ManualResetEvent(false);
                double result = 0.0;
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    result = SizeInPixelsInternal(fontFamily, fontSize, fw, fs, c);
                    doneInUi.Set();
                });
                doneInUi.WaitOne();
                return result;
            }
        }

        private static double SizeInPixelsInternal(FontFamily fontFamily, int fontSize, FontWeight fw, FontStyle fs, string c)
        {
            _textBlock = new TextBlock()
            {
                FontFamily = fontFamily,
                FontSize = fontSize,
                FontWeight = fw,
                FontStyle = fs,
                Text = c
            };

            return _textBlock.ActualWidth;
        }
    }
}
