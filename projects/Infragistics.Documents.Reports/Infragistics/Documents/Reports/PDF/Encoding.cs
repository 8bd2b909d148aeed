/*
 * Builds a custom font encoding that gives characters single-byte codes on first use, and writes
 * it as a PDF Encoding dictionary based on WinAnsiEncoding. Add assigns codes in the ranges 65–90
 * and 97–122. For each new character it records the code in a lookup and appends the glyph name to
 * an ordered list. GetCharCode reads the lookup back. Write turns the list into a Differences
 * array whose numbering follows the same two ranges, and IsFull reports when all 52 slots are
 * taken.
 */
using System;
using System.Collections.Generic;
using SystemText = System.Text;
using Bound = Infragistics.Documents.Reports.PDF.Atoms.Bound;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using Integer = Infragistics.Documents.Reports.PDF.Atoms.Integer;
using Array_ = Infragistics.Documents.Reports.PDF.Atoms.Array;
using Name = Infragistics.Documents.Reports.PDF.Atoms.Name;

namespace Infragistics.Documents.Reports.PDF
{
    internal class Encoding : PDF.Object
    {
        public Encoding()
        {
            m_content = new List<string>(52);
            m_hash = new Dictionary<char, int>(100);
            m_firstIndex = 65;
            // Starts one below FirstIndex, so an empty encoding reports LastIndex 64, which is
            // below FirstIndex 65.
            m_lastIndex = m_firstIndex - 1;
        }

        /// <summary>
        /// Gets the first index of this instance.
        /// </summary>
        /// <value>The first index.</value>
        public int FirstIndex { get { return m_firstIndex; } }

        /// <summary>
        /// Gets a value indicating whether this instance is full.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is full; otherwise, <c>false</c>.
        /// </value>
        public bool IsFull { get { return m_content.Count < 52 ? false : true; } }

        /// <summary>
        /// Gets the last index of this instance.
        /// </summary>
        /// <value>The last index.</value>
        public int LastIndex { get { return m_lastIndex; } }

        public int Add(char ch, string name)
        {
            if (name == null) throw new ArgumentNullException("name");

            // A character that is already present gets no second code or name.
            if (!m_hash.ContainsKey(ch))
            {
                m_lastIndex++;
                // Codes 91–96 are skipped: after 90 the next code becomes 97, so the 27th new
                // character gets 97 and list index 26 maps to that code.
                if (m_lastIndex == 91) m_lastIndex += 6; //Skip not used

                m_content.Add(name);
                m_hash.Add(ch, m_lastIndex);
            }

            return m_lastIndex;
        }

        public int GetCharCode(char ch)
        {
            // Returns -1 for a character never passed to Add.
            return m_hash.ContainsKey(ch) ? m_hash[ch] : -1;
        }

        public override void Write(Writer writer)
        {
            writer.Write(_id);
            writer.Write(" 0 obj");
            writer.Write(Constants.LF);

            Infragistics.Documents.Reports.PDF.Atoms.Dictionary dict = new Infragistics.Documents.Reports.PDF.Atoms.Dictionary();
            dict.WrapBound = Bound.BracketBound;
            dict.Add(new Name("Type"), new Name("Encoding"));
            dict.Add(new Name("BaseEncoding"), new Name("WinAnsiEncoding"));
            int nameIndex = m_content.Count;
            if (nameIndex > 0)
            {
                Array_ arr = new Array_();
                arr.WrapBound = Bound.SpaceBound;

                arr.Add(new Integer(m_firstIndex));
                for (int i = 0; i < nameIndex; i++)
                {
                    // List entry 26 is the first name given code 97, so the array restarts its
                    // numbering there; entries 0–25 follow the leading 65.
                    if (i == 26) arr.Add(new Integer(97));
                    arr.Add(new Name(m_content[i]));
                }

                dict.Add(new Name("Differences"), arr);
            }

            dict.Write(writer);
            writer.Write(Constants.LF);
            writer.Write("endobj");
            writer.Write(Constants.LF);
        }

        #region Instance variables
        private List<string> m_content;
        private Dictionary<char, int> m_hash;
        private int m_firstIndex, m_lastIndex;
        #endregion
    }
}
