/*
 * Writes a raster image as a PDF image XObject stream. Write compresses the image with the
 * compressor and converter from the image's preferences, and encrypts the result when the writer
 * has an Encryptor. It then describes the bytes with filter, color space and bit-depth entries
 * chosen from the compressor and converter types. Transparency takes one of three forms: a
 * reference to a separate soft-mask image, a Matte entry when this image is itself a soft mask, or
 * a color-key Mask built from TransparentColor.
 */
using System;
using System.IO;
using Graphics = Infragistics.Documents.Reports.Graphics;
using Bound = Infragistics.Documents.Reports.PDF.Atoms.Bound;
using String = Infragistics.Documents.Reports.PDF.Atoms.String;
using Name = Infragistics.Documents.Reports.PDF.Atoms.Name;
using Array = Infragistics.Documents.Reports.PDF.Atoms.Array;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using Integer = Infragistics.Documents.Reports.PDF.Atoms.Integer;
using Long = Infragistics.Documents.Reports.PDF.Atoms.Long;
using Reference = Infragistics.Documents.Reports.PDF.Atoms.Reference;

namespace Infragistics.Documents.Reports.PDF
{
    /// <summary>
    /// Summary description for Image.
    /// </summary>
    internal class Image : PDF.Object
    {
        #region Constructors
        public Image(int index, Graphics.Image image)
        {
            if (image == null) throw new ArgumentNullException("image");

            m_index = index;
            m_image = image;
        }
        #endregion

        #region Instance properties
        public Graphics.Color TransparentColor { set { m_transparentColor = value; } }

        public PDF.Object SoftMaskReference { set { m_softMaskReference = value; } }

        public bool IsSoftMask { set { m_isSoftMask = value; } }
        #endregion

        #region Methods
        /// <summary>
        /// Resource name built from the index, e.g. index 4 gives I4; Write also uses it as the
        /// Name entry.
        /// </summary>
        public string ResourceName()
        {
            return "I" + m_index.ToString();
        }

        public override void Write(Writer writer)
        {
            writer.Write(_id);
            writer.Write(" 0 obj");
            writer.Write(Constants.LF);

            Dictionary dict = new Dictionary();
            dict.WrapBound = Bound.BracketBound;
            dict.Add(new Name("Name"), new Name(ResourceName()));
            dict.Add(new Name("Type"), new Name("XObject"));
            dict.Add(new Name("Subtype"), new Name("Image"));
            dict.Add(new Name("Width"), new Integer(m_image.Width));
            dict.Add(new Name("Height"), new Integer(m_image.Height));

            // A soft-mask reference takes priority over IsSoftMask, so an image never gets both
            // SMask and Matte.
            if (m_softMaskReference != null)
            {
                dict.Add(new Name("SMask"), new Reference(m_softMaskReference));
            }
            else if (m_isSoftMask)
            {
                // Three zero components name black as the matte color in a three-component color
                // space.
                Array arr = new Array();
                arr.Add(new Integer(0));
                arr.Add(new Integer(0));
                arr.Add(new Integer(0));
                dict.Add(new Name("Matte"), arr);
            }

            MemoryStream stream = m_image.Preferences.Compressor.Compress(m_image, m_image.Preferences.Converter);
            Encryptor enc = writer.Encryptor;
            if (enc != null)
            {
                // Rewinds before encrypting so the cipher reads the compressed bytes from the
                // start.
                stream.Position = 0;
                stream = Cipher.Encrypt(stream, enc.Key, enc.Document.Cipher);
            }

            // Length is taken after encryption so it matches the bytes written between stream and
            // endstream.
            dict.Add(new Name("Length"), new Long(stream.Length));

            // A compressor type other than JPEG or Flate adds no Filter, ColorSpace or
            // BitsPerComponent.
            switch (m_image.Preferences.Compressor.Type)
            {
                case Graphics.CompressorType.JPEG:
                    dict.Add(new Name("Filter"), new Name("DCTDecode"));
                    dict.Add(new Name("ColorSpace"), new Name("DeviceRGB"));
                    dict.Add(new Name("BitsPerComponent"), new Integer(8));
                    break;
                case Graphics.CompressorType.Flate:
                    dict.Add(new Name("Filter"), new Name("FlateDecode"));
                    switch (m_image.Preferences.Converter.Type)
                    {
                        case Graphics.ConverterType.RGB:
                            dict.Add(new Name("ColorSpace"), new Name("DeviceRGB"));
                            dict.Add(new Name("BitsPerComponent"), new Integer(8));
                            break;
                        case Graphics.ConverterType.Grey:
                            dict.Add(new Name("ColorSpace"), new Name("DeviceGray"));
                            dict.Add(new Name("BitsPerComponent"), new Integer(8));
                            break;
                        // Black-and-white output packs one bit per pixel in a gray color space.
                        case Graphics.ConverterType.BW:
                            dict.Add(new Name("ColorSpace"), new Name("DeviceGray"));
                            dict.Add(new Name("BitsPerComponent"), new Integer(1));
                            break;
                    }
                    break;
            }

            // The color key is used only when neither soft-mask form applies.
            if (m_transparentColor != null && !m_isSoftMask && m_softMaskReference == null)
            {

                byte r = m_transparentColor.R;
                byte g = m_transparentColor.G;
                byte b = m_transparentColor.B;
                // Weighted gray level, 0.3R + 0.6G + 0.1B in integers: r=200, g=100, b=50 gives
                // (600+600+50)/10 = 125.
                int level = ((r * 3) + (g * 6) + b) / 10;

                Array arr = new Array();

                if (m_image.Preferences.Compressor.Type == Graphics.CompressorType.JPEG)
                {
                    // JPEG data is always described as DeviceRGB, so the mask gives a min-max pair
                    // per component with equal ends, masking only that exact color.
                    arr.Add(new Integer(r));
                    arr.Add(new Integer(r));
                    arr.Add(new Integer(g));
                    arr.Add(new Integer(g));
                    arr.Add(new Integer(b));
                    arr.Add(new Integer(b));
                }
                else
                {

                    switch (m_image.Preferences.Converter.Type)
                    {
                        case Graphics.ConverterType.RGB:
                            arr.Add(new Integer(r));
                            arr.Add(new Integer(r));
                            arr.Add(new Integer(g));
                            arr.Add(new Integer(g));
                            arr.Add(new Integer(b));
                            arr.Add(new Integer(b));
                            break;
                        case Graphics.ConverterType.Grey:
                            // A gray image has one component, so the mask is the single range
                            // [level level].
                            arr.Add(new Integer(level));
                            arr.Add(new Integer(level));
                            break;
                        case Graphics.ConverterType.BW:
                            Graphics.BWImageConverter bw = (Graphics.BWImageConverter)m_image.Preferences.Converter;
                            // The bit is 1 when the level is above the converter's threshold,
                            // flipped by Invert: level 125 with Level 128 gives 0, or 1 when
                            // Invert is set.
                            int bit = (level > bw.Level) != bw.Invert ? 1 : 0;
                            arr.Add(new Integer(bit));
                            arr.Add(new Integer(bit));
                            break;
                    }
                }

                dict.Add(new Name("Mask"), arr);
            }

            dict.Write(writer);

            writer.Write(Constants.LF);
            writer.Write("stream");
            writer.Write(Constants.CR);
            writer.Write(Constants.LF); // Should be End Of Line here, see PDF_Reference_1-7 (page 139)
            // ToArray copies the whole buffer regardless of Position, so the rewinds above do not
            // shorten the data.
            writer.WriteUnchecked(stream.ToArray());
            // This CR LF lies outside the counted Length, which covers only the stream bytes.
            writer.Write(Constants.CR);
            writer.Write(Constants.LF);
            writer.Write("endstream");
            writer.Write(Constants.LF);
            writer.Write("endobj");
            writer.Write(Constants.LF);
        }
        #endregion

        #region Instance variables
        private int m_index;
        private PDF.Object m_softMaskReference;
        private bool m_isSoftMask;
        private Graphics.Image m_image;
        private Graphics.Color m_transparentColor;
        #endregion
    }
}
