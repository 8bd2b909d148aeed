/*
 * Builds a PDF font dictionary for one font and links it to the objects that complete it:
 * descriptor, encoding, widths, Unicode map and descendant fonts, each attached through a
 * property. Write picks one of two forms. It writes a composite Type0 font when the font enables
 * CID rendering. Otherwise it writes a simple TrueType font whose character range comes from its
 * Encoding when one applies. Each linked object is written as a reference, so those objects have
 * to be written as separate objects.
 */
using System;
using Bound = Infragistics.Documents.Reports.PDF.Atoms.Bound;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using Integer = Infragistics.Documents.Reports.PDF.Atoms.Integer;
using Reference = Infragistics.Documents.Reports.PDF.Atoms.Reference;
using Name = Infragistics.Documents.Reports.PDF.Atoms.Name;

namespace Infragistics.Documents.Reports.PDF
{
    /// <summary>
    /// Summary description for FontReference.
    /// </summary>
    internal class FontReference : PDF.Object
    {
        #region Constructors
        public FontReference(int index)
        {
            m_index = index;
        }
        #endregion

        #region Instance properties
        public FontDescriptor FontDescriptor
        {
            get { return m_fontDescriptor; }
            set { m_fontDescriptor = value; }
        }

        public Encoding Encoding
        {
            get { return m_encoding; }
            set { m_encoding = value; }
        }

        public Font Font
        {
            get { return m_font; }
            set { m_font = value; }
        }

        public DescendantFonts DescendantFonts
        {
            get { return m_descendantFonts; }
            set { m_descendantFonts = value; }
        }


        public Widths Widths
        {
            get { return m_widths; }
            set { m_widths = value; }
        }

        public UnicodeMap UnicodeMap
        {
            get { return m_unicodeMap; }
            set { m_unicodeMap = value; }
        }

        public CIDWidthArray CIDWidths
        {
            get { return m_cidWidthArray; }
            set { m_cidWidthArray = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resource name built from the index, e.g. index 2 gives R2.
        /// </summary>
        public string ResourceName()
        {
            return "R" + m_index.ToString();
        }

        public override void Write(Writer writer)
        {
            writer.Write(_id);
            writer.Write(" 0 obj");
            writer.Write(Constants.LF);
            Dictionary dict = new Dictionary();
            dict.WrapBound = Bound.BracketBound;
            dict.Add(new Name("Type"), new Name("Font"));

            // In the Type0 form, glyphs are addressed by two-byte codes through the Identity-H
            // encoding, metrics live in the descendant font, and ToUnicode maps codes back to
            // text. Widths and FontDescriptor are not written at this level.
            if (m_font != null && m_font.EnableCIDFontRendering)
            {
                dict.Add(new Name("Subtype"), new Name("Type0"));
                dict.Add(new Name("BaseFont"), new Name(m_font.InternalName));
                dict.Add(new Name("Encoding"), new Name("Identity-H", false));
                dict.Add(new Name("DescendantFonts"), new Reference(m_descendantFonts));
                dict.Add(new Name("ToUnicode"), new Reference(m_unicodeMap));
            }
            else
            {
                // With no Font set, only the optional references below follow the Type entry.
                if (m_font != null)
                {
                    dict.Add(new Name("Subtype"), new Name("TrueType"));
                    dict.Add(new Name("BaseFont"), new Name(m_font.InternalName));

                    // Non-symbolic fonts with an Encoding use its assigned code range, e.g.
                    // FirstChar 65 and LastChar 97 after 27 characters were added.
                    if (m_font.Symbolic != true && m_encoding != null)
                    {
                        dict.Add(new Name("FirstChar"), new Integer(m_encoding.FirstIndex));
                        dict.Add(new Name("LastChar"), new Integer(m_encoding.LastIndex));
                        dict.Add(new Name("Encoding"), new Reference(m_encoding));
                    }
                    else
                    {
                        // Symbolic fonts, and fonts with no Encoding, declare the full single-byte
                        // range 0 to 255.
                        dict.Add(new Name("FirstChar"), new Integer(0));
                        dict.Add(new Name("LastChar"), new Integer(255));
                    }
                }

                // Each optional part is linked only when set; a missing one leaves its entry out.
                if (m_widths != null)
                    dict.Add(new Name("Widths"), new Reference(m_widths));
                if (m_fontDescriptor != null)
                    dict.Add(new Name("FontDescriptor"), new Reference(m_fontDescriptor));
                if (m_unicodeMap != null)
                    dict.Add(new Name("ToUnicode"), new Reference(m_unicodeMap));
            }

            dict.Write(writer);
            writer.Write(Constants.LF);
            writer.Write("endobj");
            writer.Write(Constants.LF);
        }
        #endregion

        #region Instance variables
        private int m_index;
        private Font m_font;
        private FontDescriptor m_fontDescriptor;
        private Encoding m_encoding;
        private Widths m_widths;
        private UnicodeMap m_unicodeMap;
        private DescendantFonts m_descendantFonts;
        private CIDWidthArray m_cidWidthArray;
        #endregion
    }
}
