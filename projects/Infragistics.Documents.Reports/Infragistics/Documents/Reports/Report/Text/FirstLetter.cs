namespace Infragistics.Documents.Reports.Report.Text
{
    using System;

    /// <summary>
    /// A drop capital: the first letter of a text drawn as a frame in its own style, with indents
    /// around it.
    /// </summary>
    public class FirstLetter
    {
        private Style _style;
        private Indents _indents;

        public FirstLetter()
        {
            _style = Text.DefaultStyle;
            _indents = new Indents();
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

        public Indents Indents
        {
            get { return _indents; }
            set
            {
                if (value == null) throw new ArgumentNullException();
                _indents = value;
            }
        }
    }
}
