/*
 * Describes a font's metrics for a PDF font dictionary and writes them as a FontDescriptor object.
 * The constructor fills in default ascent, descent, cap height, flags and bounding box, so a
 * descriptor written without any setter calls still carries every metric. The write-only
 * properties override these values. Write emits each metric, and adds FontName and a FontFile2
 * reference only when they are present.
 */
using System;
using Graphics = Infragistics.Documents.Reports.Graphics;
using Bound = Infragistics.Documents.Reports.PDF.Atoms.Bound;
using String = Infragistics.Documents.Reports.PDF.Atoms.String;
using Name = Infragistics.Documents.Reports.PDF.Atoms.Name;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using Integer = Infragistics.Documents.Reports.PDF.Atoms.Integer;
using Flags = Infragistics.Documents.Reports.PDF.Atoms.Flags;
using Real = Infragistics.Documents.Reports.PDF.Atoms.Real;
using Reference = Infragistics.Documents.Reports.PDF.Atoms.Reference;
using Rectangle = Infragistics.Documents.Reports.PDF.Atoms.Rectangle;

namespace Infragistics.Documents.Reports.PDF
{
    /// <summary>
    /// Summary description for FontDescriptor.
    /// </summary>
    internal class FontDescriptor : PDF.Object
    {

        #region Constructors
        public FontDescriptor()
        {
            // These defaults apply until the setters replace them; italic angle and vertical stem
            // stay 0 unless set.
            m_fontAscent = 800;
            m_fontDescent = -200;
            m_fontCapHeight = 700;
            m_fontFlags = 40;
            m_fontBBox = new Graphics.Rectangle(-50F, -200F, 1050F, 1200F);
        }
        #endregion

        #region Instance properties
        public int FontAscent { set { m_fontAscent = value; } }

        public Graphics.Rectangle FontBBox
        {
            set
            {
                // Rejecting null keeps Write from handing a null rectangle to the FontBBox entry.
                if (value == null) throw new ArgumentNullException();
                m_fontBBox = value;
            }
        }

        public int FontCapHeight { set { m_fontCapHeight = value; } }

        public int FontDescent { set { m_fontDescent = value; } }

        /// <summary>
        /// The stream holding the font program; when it is left null, no FontFile2 entry is written
        /// and the descriptor points to no font program.
        /// </summary>
        public Stream FontFile2 { set { m_fontFile2 = value; } }

        public ulong FontFlags { set { m_fontFlags = value; } }

        public float FontItalicAngle { set { m_fontItalicAngle = value; } }

        public string FontName { set { m_fontName = value; } }

        public int FontStemVertical { set { m_fontStemVertical = value; } }
        #endregion

        #region Methods
        public override void Write(Writer writer)
        {
            writer.Write(_id);
            writer.Write(" 0 obj");
            writer.Write(Constants.LF);

            Dictionary dict = new Dictionary();
            dict.WrapBound = Bound.BracketBound;
            dict.Add(new Name("Type"), new Name("FontDescriptor"));
            // A null or empty name leaves the FontName entry out instead of writing an empty name.
            if (!string.IsNullOrEmpty(m_fontName))
                dict.Add(new Name("FontName"), new Name(m_fontName));
            dict.Add(new Name("Ascent"), new Integer(m_fontAscent));
            dict.Add(new Name("Descent"), new Integer(m_fontDescent));
            dict.Add(new Name("CapHeight"), new Integer(m_fontCapHeight));
            dict.Add(new Name("Flags"), new Flags(m_fontFlags));
            dict.Add(new Name("ItalicAngle"), new Real(m_fontItalicAngle));
            dict.Add(new Name("StemV"), new Integer(m_fontStemVertical));
            // Horizontal stem width is always written as 0, since no setter exists for it.
            dict.Add(new Name("StemH"), new Integer(0));
            dict.Add(new Name("FontBBox"), new Rectangle(m_fontBBox));
            if (m_fontFile2 != null)
                dict.Add(new Name("FontFile2"), new Reference(m_fontFile2));
            dict.Write(writer);
            writer.Write(Constants.LF);
            writer.Write("endobj");
            writer.Write(Constants.LF);
        }
        #endregion

        #region Instance variables
        private string m_fontName;
        private int m_fontAscent, m_fontDescent, m_fontCapHeight;
        private ulong m_fontFlags;
        private Graphics.Rectangle m_fontBBox;
        private float m_fontItalicAngle;
        private int m_fontStemVertical;
        private Stream m_fontFile2;
        #endregion
    }
}
