/*
 * A unit that carries text in a CharBuffer created up front; Text has no setter, so it is never
 * null and callers fill the buffer in place.
 */
using System;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.QuickText
{
    internal class Word : Unit
    {
        protected CharBuffer _text;

        public Word()
        {
            _text = new CharBuffer();
        }

        public CharBuffer Text
        {
            get
            {
                return _text;
            }
        }

        #region Internal Interface

        public override UnitType Type
        {
            get
            {
                return UnitType.Word;
            }
        }

        #endregion
    }
}
