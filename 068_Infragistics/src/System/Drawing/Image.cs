/*
 * Image wraps a platform WriteableBitmap and gets it in one of three ways: decoded from a stream
 * at once, built by a supplied factory on first use, or made blank at the stored Width and Height
 * on first use. Bitmap objects must be created on the UI dispatcher thread, so FromStream and the
 * InternalBitmap getter post that work there. Called from another thread, they block on a
 * ManualResetEvent until it has run. InternalBitmap is the single lazy entry point, used by
 * GetPixel, SetPixel, Save and the Bitmap copy constructor. Bitmap extends Image with size-only
 * constructors, sharing of another image's pixels, and JPEG saving.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Imaging;

namespace System.Drawing
{
    public class Image
    {
        /// <summary>
        /// Guards the lazy creation in InternalBitmap so that one caller at a time builds the
        /// bitmap.
        /// </summary>
        private readonly object _padlock = new object();
        internal WriteableBitmap _internalBitmap;

        /// <summary>
        /// Factory run under _padlock on the calling thread when InternalBitmap is first read; if
        /// it returns null, a blank bitmap is made instead.
        /// </summary>
        internal Func<WriteableBitmap> _internalBitmapFunc;

        internal int Width { get; set; }

        internal int Height { get; set; }

        /// <summary>
        /// Width and Height are stored as given and are not checked against what the factory later
        /// returns.
        /// </summary>
        public static Image FromFuncWriteableBitmap(Func<WriteableBitmap> writeableBitmap, int width, int height)
        {
            return new Image { _internalBitmapFunc = writeableBitmap, Width = width, Height = height };
        }

        public static Image FromStream(Stream stream)
        {
            WriteableBitmap writeableBitmap = null;

            // On the UI thread the stream is decoded directly, because waiting on the event there
            // would block the very thread the posted work needs.
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                writeableBitmap = GetWriteableBitmap(stream);
            }
            else
            {
                // From any other thread the decode is posted to the dispatcher and this thread
                // waits for it, so the UI thread must not itself be waiting on this caller.
                var mre = new ManualResetEvent(false);
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    writeableBitmap = GetWriteableBitmap(stream);
                    mre.Set();
                });
                mre.WaitOne();
            }

            // Size comes from the decoded pixels; a stream that fails to decode gives a 0 by 0
            // bitmap, so Width and Height become 0 instead of an exception being raised.
            return new Image
            {
                Width = writeableBitmap.PixelWidth,
                Height = writeableBitmap.PixelHeight,
                _internalBitmap = writeableBitmap
            };
        }

        internal WriteableBitmap InternalBitmap
        {
            get
            {
                // The lock is released while waiting on the UI thread. A second thread asking for
                // the same image otherwise blocks here until the first one returns.
                lock (_padlock)
                {
                    // A factory result takes precedence; the blank-bitmap branch below runs only
                    // when there is no factory or it returned null.
                    if (_internalBitmapFunc != null && _internalBitmap == null)
                    {
                        _internalBitmap = _internalBitmapFunc();
                    }

                    if (_internalBitmap == null)
                    {
                        if (Deployment.Current.Dispatcher.CheckAccess())
                        {
                            // Already on the UI thread, so the blank bitmap is made in place at
                            // the stored Width and Height.
                            _internalBitmap = new WriteableBitmap(Width, Height);
                        }
                        else
                        {
                            var mre = new ManualResetEvent(false);
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                // Checked again because _padlock is released while the caller
                                // waits, and another caller's posted action may have filled the
                                // field first.
                                if (_internalBitmap == null)
                                {
                                    _internalBitmap = new WriteableBitmap(Width, Height);
                                }
                                mre.Set();
                            });
                            // This Exit and the Enter in the finally block are paired, so the lock
                            // statement's own release on leaving still matches a single
                            // acquisition.
                            Monitor.Exit(_padlock);
                            try
                            {
                                mre.WaitOne();
                            }
                            finally
                            {
                                Monitor.Enter(_padlock);
                            }
                        }
                    }

                    // Read after the lock is taken again, so it reflects whichever posted action
                    // created the bitmap.
                    return _internalBitmap;
                }
            }
        }

        /// <summary>
        /// Encodes through InternalBitmap, so a factory or blank bitmap is built first, then writes
        /// JPEG data at quality 100 into the stream.
        /// </summary>
        internal void Save(MemoryStream stream, ImageFormat imageFormat)
        {
            var encoder = new JpegImageEncoder();
            encoder.Encode(InternalBitmap, new List<EncodingProperty> { new JpegQualityProperty { Quality = 100 } }, stream);
        }

        /// <summary>
        /// The cast makes the call bind to the Stream overload; without it, overload resolution
        /// would pick this MemoryStream method again and recurse without end.
        /// </summary>
        internal static Image FromStream(MemoryStream memoryStream)
        {
            return FromStream((Stream)memoryStream);
        }

        internal Color GetPixel(int col, int row)
        {            
            // Row-major index into the flat Pixels array: with PixelWidth 10, row 2 and col 3 give
            // 2 * 10 + 3 = 23. Each InternalBitmap read takes _padlock.
            int index = row * InternalBitmap.PixelWidth + col;
            int pixel = InternalBitmap.Pixels[index];

            // Each pixel is a 32-bit ARGB int, and casting to byte keeps the low 8 bits, so
            // 0x80FF4020 yields a 0x80, r 0xFF, g 0x40, b 0x20.
            byte a = (byte)(pixel >> 24);
            byte r = (byte)(pixel >> 16);
            byte g = (byte)(pixel >> 8);
            byte b = (byte)(pixel);

            return Color.FromArgb(a, r, g, b);
        }

        internal void SetPixel(int col, int row, Color c)
        {
            // Same row-major index as GetPixel; col is not checked against the width, so col equal
            // to PixelWidth addresses the first pixel of the next row.
            int index = row * InternalBitmap.PixelWidth + col;
            // Packs the bytes back into ARGB: A 0xFF, R 0x10, G 0x20, B 0x30 give 0xFF102030. With
            // alpha 0x80 or above, the top bit lands in the sign bit and the int is negative,
            // which is how the int Pixels array holds it.
            var color = c.A << 24 | c.R << 16 | c.G << 8 | c.B;
            InternalBitmap.Pixels[index] = color;
        }

        private static WriteableBitmap GetWriteableBitmap(Stream stream)
        {
            WriteableBitmap writeableBitmap;
            // Any decoding failure is caught and answered with an empty 0 by 0 bitmap, so callers
            // get no exception for unreadable data.
            try
            {
                var imageSource = new BitmapImage();
                imageSource.SetSource(stream);
                writeableBitmap = new WriteableBitmap(imageSource);
            }
            catch (Exception)
            {
                writeableBitmap = new WriteableBitmap(0, 0);
            }
            return writeableBitmap;
        }
    }

    internal class Bitmap : Image
    {
        /// <summary>
        /// Shares the original's WriteableBitmap object rather than copying pixels, so SetPixel on
        /// either image changes both. Reading InternalBitmap first builds the original's bitmap if
        /// it had none.
        /// </summary>
        public Bitmap(Image original)
            : this(original.Width, original.Height)
        {
            _internalBitmap = original.InternalBitmap;
        }

        /// <summary>
        /// Delegates to the size-only constructor.
        /// </summary>
        public Bitmap(int width, int height, Imaging.PixelFormat pf)
            : this(width, height)
        {
        }

        /// <summary>
        /// No bitmap is allocated here; InternalBitmap builds a blank one of this size on first
        /// access.
        /// </summary>
        public Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public Imaging.BitmapData LockBits(Rectangle rectangle, Imaging.ImageLockMode imageLockMode,
            Imaging.PixelFormat pixelFormat)
        {
            throw new NotImplementedException();
        }

        public void UnlockBits(Imaging.BitmapData bitmapdata)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// With the bitmap dropped, the next InternalBitmap read builds a new blank one of Width by
        /// Height, and earlier pixels are lost.
        /// </summary>
        internal void Dispose()
        {
            _internalBitmap = null;
        }

        /// <summary>
        /// Routes to Image.Save with ImageFormat.Jpeg, which writes JPEG data at quality 100.
        /// </summary>
        internal void Save(MemoryStream ms, ImageCodecInfo imageCodecInfo, EncoderParameters encoderParameters)
        {
            Save(ms, Imaging.ImageFormat.Jpeg);
        }

        internal void MakeTransparent(Color color)
        {
            throw new NotImplementedException();
        }
    }
}
