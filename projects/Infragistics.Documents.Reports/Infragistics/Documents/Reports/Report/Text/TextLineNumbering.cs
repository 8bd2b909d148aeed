namespace Infragistics.Documents.Reports.Report.Text
{
    using System;

    /// <summary>
    /// Numbers the lines of one text: the first number, whether numbering continues from the
    /// previous text, the offsets of the numbers and their style.
    /// </summary>
    public class TextLineNumbering
    {
        private Style _style;
        private int _first;
        private bool _continue;
        private float _offsetX;
        private float _offsetY;

        public TextLineNumbering()
        {
            _style = Text.DefaultStyle;
            _first = 1;
            _continue = true;
        }

        public bool Continue
        {
            get { return _continue; }
            set { _continue = value; }
        }

        public int First
        {
            get { return _first; }
            set { _first = value; }
        }

        public float OffsetX
        {
            get { return _offsetX; }
            set { _offsetX = value; }
        }

        public float OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }

        public Style Style
        {
            get { return _style; }
            set
            {
                if (value == null) throw new ArgumentNullException();
                _style = value;
            }
        }
    }
}
