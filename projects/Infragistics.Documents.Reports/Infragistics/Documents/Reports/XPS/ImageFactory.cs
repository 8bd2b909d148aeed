using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;
using Image = Infragistics.Documents.Reports.XPS.Image;

namespace Infragistics.Documents.Reports.XPS
{
    /// <summary>
    /// Creates Images for XPS, other than silverlight has overriden methid
    /// </summary>
    internal class ImageFactory
    {
        /// <summary>
        /// Every XPS image in this build is encoded by the base Image (System.Drawing is there).
        /// </summary>
        public static Image Create(int index, int relationId, Reports.Graphics.Image image, Reports.Graphics.Color transparentColor)
        {
            return new Image(index, relationId, image, transparentColor);
        }
    }

    /// <summary>
    /// base image class (default implementation works in WPF)
    /// </summary>
    internal class Image
    {
        #region HashKey

        /// <summary>
        /// Identifies an image by its source image together with the colour that is made
        /// transparent.
        /// </summary>
        public class HashKey
        {
            private Reports.Graphics.Image _image;
            private Reports.Graphics.Color _transparentColor;

            public HashKey(Reports.Graphics.Image image, Reports.Graphics.Color transparentColor)
            {
                if (image == null)
                    throw new ArgumentNullException("image");

                _image = image;
                _transparentColor = transparentColor;
            }

            public Reports.Graphics.Image Image
            {
                get
                {
                    return _image;
                }
            }

            public Reports.Graphics.Color TransparentColor
            {
                get
                {
                    return _transparentColor;
                }
            }

            public override bool Equals(object key)
            {
                if (key == null)
                    return false;

                if (key == this)
                    return true;

                if (key is Image.HashKey)
                {
                    Image.HashKey hkey = (Image.HashKey)key;
                    // The image is matched with ==. The colour is compared only when this key has
                    // one, so a key without a colour accepts any colour on the other key.
                    if (_image == hkey.Image)
                    {
                        if (_transparentColor != null)
                        {
                            if (_transparentColor.Equals(hkey.TransparentColor))
                                return true;
                            return false;
                        }
                        return true;
                    }
                }

                return false;
            }

            public override int GetHashCode()
            {
                // Colour and image hashes are combined by XOR; without a colour the image hash is
                // used alone.
                if (_transparentColor != null)
                    return _image.GetHashCode() ^ _transparentColor.GetHashCode();
                else
                    return _image.GetHashCode();
            }
        }

        #endregion

        private int _index;
        private int _relationId;
        protected Reports.Graphics.Image _image;
        protected Reports.Graphics.Color _transparentColor;

        /// <summary>
        /// An image is required. A null transparentColor means no colour is made transparent.
        /// </summary>
        public Image(int index, int relationId, Reports.Graphics.Image image, Reports.Graphics.Color transparentColor)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            _index = index;
            _relationId = relationId;
            _image = image;
            _transparentColor = transparentColor;
        }

        /// <summary>
        /// Format choice: with a transparent colour, PNG with that colour knocked out. Otherwise
        /// JPEG at the compressor's Quality when the compressor is JPEG, else PNG.
        /// </summary>
        public virtual MemoryStream GetData()
        {
            MemoryStream mem = new MemoryStream();
            System.Drawing.Bitmap bitmap = _image.Preferences.Converter.ToNative(_image);
            if (_transparentColor != null)
            {
                bitmap.MakeTransparent(_transparentColor.ToNative());
                bitmap.Save(mem, System.Drawing.Imaging.ImageFormat.Png);
            }
            else
            {
                if (_image.Preferences.Compressor.Type == CompressorType.JPEG)
                {
                    System.Drawing.Imaging.ImageCodecInfo jpgEncoder = Reports.Graphics.Image.GetEncoderInfo("image/jpeg");
                    System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                    EncoderParameters myEncoderParameters = new EncoderParameters(1);
                    EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, ((JPEGCompressor)_image.Preferences.Compressor).Quality);
                    myEncoderParameters.Param[0] = myEncoderParameter;
                    bitmap.Save(mem, jpgEncoder, myEncoderParameters);
                }
                else
                {
                    // With an alpha channel and an RGB converter, the ARGB converter is used
                    // instead so the alpha survives into the PNG.
                    if (_image.AlphaChannel != null && _image.Preferences.Converter.Type == ConverterType.RGB)
                    {
                        bitmap = new Reports.Graphics.ArgbImageConverter().ToNative(_image);
                    }

                    // NOTE: according to speed tests BMP is fastest however in XPS is big problem with BMP => currently only PNG works.
                    // I tried to create solution withch is fast and compatible with all OXPS readers:
                    //  - Save BMP, then change file content, save its fake PNG header and change all ocurences to PNG -> this works well in Office 2007 but not in LwXPS
                    //  - save PNG using fake PNG header -> does not work at all 
                    //  Therefore I decided to create proper stream in all cases. If someone knows better solution he is welcome.
                    bitmap.Save(mem, System.Drawing.Imaging.ImageFormat.Png);
                }
            }

            return mem;
        }

        /// <summary>
        /// Must agree with the format GetData picks: .jpg only when there is no transparent colour
        /// and the compressor is JPEG.
        /// </summary>
        public string GetExtension()
        {
            if (_transparentColor == null && _image.Preferences.Compressor.Type == CompressorType.JPEG)
                return ".jpg";
            else
                return ".png";
        }

        public string RelationId()
        {
            // For example, relationId 5 gives "rId5".
            return "rId" + _relationId.ToString();
        }

        /// <summary>
        /// For index 3 with JPEG, the relative name is "../Resources/Images/image3.jpg" and the
        /// absolute one is "Documents/1/Resources/Images/image3.jpg".
        /// </summary>
        public string ResourceName(bool relative)
        {
            if (relative)
                return "../Resources/Images/image" + _index.ToString() + GetExtension();
            else
                return "Documents/1/Resources/Images/image" + _index.ToString() + GetExtension();
        }
    }
}
