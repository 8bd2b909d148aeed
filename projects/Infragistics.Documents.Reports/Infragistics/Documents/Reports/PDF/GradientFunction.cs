/*
 * Writes a colour blend as a PDF sampled function (FunctionType 0) that maps an input from 0 to 1
 * onto an RGB colour. Write asks CreateGradient for a table of 35 interpolated colours and packs
 * them as three bytes each. The bytes pass through the document's compressor and, when the writer
 * carries an encryptor, through the cipher. Then the dictionary and the stream are written. Length
 * is added only after both steps, so it counts the final bytes.
 */
using System;
using System.IO;
using Infragistics.Documents.Reports.PDF.Atoms;
using Infragistics.Documents.Reports.Graphics;
using Array = Infragistics.Documents.Reports.PDF.Atoms.Array;

namespace Infragistics.Documents.Reports.PDF
{
    internal class GradientFunction : Object
    {
        public GradientFunction(ColorBlend blend)
        {
            if (blend == null) throw new ArgumentNullException("blend");
            this._blend = blend;
        }

        /// <summary>
        /// Walks the blend stops in order. Each segment from stop j to stop j+1 is interpolated
        /// linearly per channel up to index Position*length. Once the last stop is reached, the
        /// remaining entries repeat its colour. With length 35 and two stops, black at 0 and white
        /// at 1, end is 35 and each step is 255/35 (about 7.29), so the entries run 0, 7, 14 … 247,
        /// because the byte cast truncates.
        /// </summary>
        private Color[] CreateGradient(int length)
        {
            Color[] gradient = new Color[length];
            int i = 0;
            int j = 0;
            int stopCount = this._blend.Count;
            while (i < length)
            {
                if (j < stopCount - 1)
                {
                    Color color1 = this._blend[j].Color;
                    Color color2 = this._blend[j + 1].Color;
                    // A stop whose end lies at or before i adds no entries, and j still moves on
                    // to the next stop.
                    int end = (int)(this._blend[j + 1].Position * length);
                    float delta = end - i;
                    // Keeps the per-channel steps finite when a stop lands exactly on the current
                    // index; that segment writes nothing.
                    if (delta == 0f) delta = 1f;
                    float dR = (color2.R - color1.R) / delta;
                    float dG = (color2.G - color1.G) / delta;
                    float dB = (color2.B - color1.B) / delta;
                    float r = color1.R;
                    float g = color1.G;
                    float b = color1.B;
                    while (i < end)
                    {
                        gradient[i] = new Color((byte)r, (byte)g, (byte)b);
                        r += dR;
                        g += dG;
                        b += dB;
                        i++;
                    }
                    j++;
                }
                else
                {
                    Color color3 = this._blend[j].Color;
                    while (i < length)
                    {
                        gradient[i] = color3;
                        i++;
                    }
                }
            }
            return gradient;
        }

        public override void Write(Writer writer)
        {
            writer.Write(this._id);
            writer.Write(" 0 obj");
            writer.Write((byte)'\n');
            Dictionary dictionary = new Dictionary();
            dictionary.WrapBound = 1;
            dictionary.Add(new Name("FunctionType"), new Integer(0));
            dictionary.Add(new Name("BitsPerSample"), new Integer(8));
            Array domain = new Array();
            domain.Add(new Integer(0));
            domain.Add(new Integer(1));
            dictionary.Add(new Name("Domain"), domain);
            int gradientLength = 35;
            Color[] gradient = this.CreateGradient(gradientLength);
            Array size = new Array();
            size.Add(new Integer(gradientLength));
            dictionary.Add(new Name("Size"), size);
            Array encode = new Array();
            encode.Add(new Integer(0));
            // Encode maps the domain 0..1 onto sample indices 0..34, and Range gives each of the
            // three outputs 0..1, so each byte sample is read as a fraction of 255.
            encode.Add(new Integer(gradientLength - 1));
            dictionary.Add(new Name("Encode"), encode);
            Array range = new Array();
            range.Add(new Integer(0));
            range.Add(new Integer(1));
            range.Add(new Integer(0));
            range.Add(new Integer(1));
            range.Add(new Integer(0));
            range.Add(new Integer(1));
            dictionary.Add(new Name("Range"), range);
            MemoryStream stream = new MemoryStream();
            for (int i = 0; i < gradientLength; i++)
            {
                Color color = gradient[i];
                stream.WriteByte(color.R);
                stream.WriteByte(color.G);
                stream.WriteByte(color.B);
            }
            stream.Position = 0;
            // Compression comes before encryption because a reader reverses the steps, decrypting
            // first and then applying the FlateDecode filter.
            stream = this._document.Compressor.Deflate(stream);
            Encryptor encryptor = writer.Encryptor;
            if (encryptor != null)
            {
                stream.Position = 0;
                stream = Cipher.Encrypt(stream, encryptor.Key, encryptor.Document.Cipher);
            }
            dictionary.Add(new Name("Length"), new Long(stream.Length));
            dictionary.Add(new Name("Filter"), new Name("FlateDecode"));
            dictionary.Write(writer);
            writer.Write((byte)'\n');
            // The stream keyword must be followed by an end-of-line before the data; CR LF is used
            // here.
            writer.Write("stream");
            writer.Write((byte)'\r');
            writer.Write((byte)'\n');
            writer.WriteUnchecked(stream.ToArray());
            writer.Write((byte)'\r');
            writer.Write((byte)'\n');
            writer.Write("endstream");
            writer.Write((byte)'\n');
            writer.Write("endobj");
            writer.Write((byte)'\n');
        }

        private ColorBlend _blend;
    }
}
