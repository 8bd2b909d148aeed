namespace Infragistics.Documents.Reports.Report.Section
{
    using System;
    using Infragistics.Documents.Reports.Report.Text;

    /// <summary>
    /// Sets settings for line numbering in gutter.
    /// </summary>
    public class SectionLineNumbering
    {
        private Style _style;
        private int _first;
        private bool _continue;
        private float _offsetX = 0.0f;
        private float _offsetY = 0.0f;

        /// <summary>
        /// Initializes a new instance of the SectionLineNumbering class.
        /// </summary>
        public SectionLineNumbering()
        {
            // Shares the text default style instance rather than copying it.
            _style = Infragistics.Documents.Reports.Report.Text.Text.DefaultStyle;
            // Numbering starts at 1 and continues across sections unless changed.
            _first = 1;
            _continue = true;
        }

        /// <summary>
        /// Gets or sets whether the line numbering continues to the next section or begins from beginning. 
        /// <remarks>
        /// It is used when the type of gutter is set to GutterType.LineNumber.
        /// </remarks>
        /// </summary>
        public bool Continue
        {
            get
            {
                return _continue;
            }
            set
            {
                _continue = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of the first line.
        /// <remarks>
        /// It is used when the type of gutter is set to GutterType.LineNumber.
        /// </remarks>
        /// </summary>
        public int First
        {
            get
            {
                return _first;
            }
            set
            {
                // Any integer is accepted, including zero and negatives.
                _first = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal offset from text.
        /// </summary>
        public float OffsetX
        {
            // Offsets default to zero and accept any value.
            get { return _offsetX; }
            set { _offsetX = value; }
        }

        /// <summary>
        /// Gets or sets the vertical offset from text.
        /// </summary>
        public float OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }

        /// <summary>
        /// Gets or sets the style to be used for drawing of the line numbering.
        /// </summary>
        public Style Style
        {
            get
            {
                return _style;
            }
            set
            {
                // Null is rejected, so Style is never null.
                if (value == null) throw new ArgumentNullException();
                _style = value;
            }
        }
    }
}
