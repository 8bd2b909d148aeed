/*
 * Represents a PDF extended graphics state that sets stroke and fill opacity. It is written as an
 * object with CA and ca entries and is named GS followed by its index for page resources. The
 * nested HashKey compares two opacity pairs by value, so it can key a lookup that reuses one
 * graphics state for equal opacities. The index is not part of that key.
 */
using System;
using Bound = Infragistics.Documents.Reports.PDF.Atoms.Bound;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using Integer = Infragistics.Documents.Reports.PDF.Atoms.Integer;
using Real = Infragistics.Documents.Reports.PDF.Atoms.Real;
using Name = Infragistics.Documents.Reports.PDF.Atoms.Name;

namespace Infragistics.Documents.Reports.PDF
{
    /// <summary>
    /// Summary description for ExtGState.
    /// </summary>
    internal class ExtGState : Object
    {
        #region Constructors
        public ExtGState(int index, float strokeOpacity, float fillOpacity)
        {
            m_index = index;
            m_strokeOpacity = strokeOpacity;
            m_fillOpacity = fillOpacity;
        }
        #endregion

        #region Instance properties
        /// <summary>
        /// The index keeps each name distinct, e.g. index 3 gives GS3.
        /// </summary>
        public string ResourceName { get { return "GS" + m_index.ToString(); } }
        #endregion

        #region Methods
        public override void Write(Writer writer)
        {
            writer.Write(_id);
            writer.Write(" 0 obj");
            writer.Write(Constants.LF);

            Dictionary dict = new Dictionary();
            dict.WrapBound = Bound.BracketBound;
            dict.Add(new Name("Type"), new Name("ExtGState"));
            // Uppercase CA is the stroking opacity and lowercase ca the non-stroking (fill)
            // opacity.
            dict.Add(new Name("CA"), new Real(m_strokeOpacity));
            dict.Add(new Name("ca"), new Real(m_fillOpacity));
            dict.Write(writer);
            writer.Write(Constants.LF);
            writer.Write("endobj");
            writer.Write(Constants.LF);
        }
        #endregion

        #region Instance variables
        private int m_index;
        private float m_strokeOpacity;
        private float m_fillOpacity;
        #endregion

        #region Static HashKey
        public class HashKey
        {
            #region Constructors
            public HashKey(float strokeOpacity, float fillOpacity)
            {
                m_strokeOpacity = strokeOpacity;
                m_fillOpacity = fillOpacity;
            }
            #endregion

            #region Instance properties
            public float FillOpacity { get { return m_fillOpacity; } }

            public float StrokeOpacity { get { return m_strokeOpacity; } }
            #endregion

            #region Instance methods
            public override bool Equals(object key)
            {
                if (key == null) return false;
                else if (key == this) return true;
                else
                {
                    if (key is HashKey)
                    {
                        HashKey k = (HashKey)key;
                        // Float comparison is exact, so 0.5 and 0.50001 are different keys. A NaN
                        // opacity never equals another key, though the same instance still equals
                        // itself through the reference check above.
                        if (m_strokeOpacity == k.StrokeOpacity && m_fillOpacity == k.FillOpacity) return true;
                    }

                    return false;
                }
            }

            public override int GetHashCode()
            {
                // Shifting the fill hash by three bits keeps swapped pairs such as (0.5, 1) and
                // (1, 0.5) from always colliding, as they would under a plain XOR.
                return m_strokeOpacity.GetHashCode() ^ (m_fillOpacity.GetHashCode() >> 3);
            }
            #endregion

            #region Instance variables
            private float m_strokeOpacity;
            private float m_fillOpacity;
            #endregion
        }
        #endregion
    }
}
