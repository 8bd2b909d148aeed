/*
 * BitmapData describes a locked bitmap through a Scan0 pointer, a Stride, a Width, a Height, a
 * PixelFormat and a Reserved value, each a plain settable property. Nothing here computes Stride
 * from Width and PixelFormat or checks Height against any buffer size. Whoever fills the object
 * must keep these values consistent with the memory Scan0 points to.
 */
namespace System.Drawing.Imaging
{
    internal class BitmapData
    {
        /// <summary>
        /// Scan0 is only an IntPtr value; this class never reads or writes memory through it.
        /// </summary>
        private IntPtr _scan0;

        public IntPtr Scan0
        {
            get
            {
                return _scan0;
            }
            set
            {
                _scan0 = value;
            }
        }

        /// <summary>
        /// Stored as given; its sign and size are not checked against Width.
        /// </summary>
        private int _stride;

        public int Stride
        {
            get
            {
                return _stride;
            }
            set
            {
                _stride = value;
            }
        }

        private int _width;

        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        private int _reserved;

        public int Reserved
        {
            get
            {
                return _reserved;
            }
            set
            {
                _reserved = value;
            }
        }

        private PixelFormat _pixelFormat;

        public PixelFormat PixelFormat
        {
            get
            {
                return _pixelFormat;
            }
            set
            {
                _pixelFormat = value;
            }
        }

        private int _height;

        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }
    }
}
