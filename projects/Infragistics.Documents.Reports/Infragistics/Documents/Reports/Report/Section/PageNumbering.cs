namespace Infragistics.Documents.Reports.Report.Section
{
    using System;
    using Infragistics.Documents.Reports.Report.Projection;
    using Infragistics.Documents.Reports.Report.Text;

    /// <summary>
    /// Sets settings for page numbering in footer.
    /// </summary>
    public class PageNumbering
    {
        private Style _style;
        private string _template;
        private PageNumberFormat _format;
        private PageNumberAlignment _alignment;
        private int _first;
        private bool _continue;
        private bool _skipFirst;
        private float _offsetX = 0;
        private float _offsetY = 0;
        private string cachedTemplate;

        /// <summary>
        /// Built once for all instances from the text default font and brush.
        /// </summary>
        static Style DefaultStyle = new Style(Infragistics.Documents.Reports.Report.Text.Text.DefaultStyle.Font, Infragistics.Documents.Reports.Report.Text.Text.DefaultStyle.Brush);

        /// <summary>
        /// Initializes a new instance of the PageNumbering class.
        /// </summary>
        public PageNumbering()
        {
            // By default numbering starts at 1, continues across sections and skips the first
            // page.
            _style = DefaultStyle;
            _format = PageNumberFormat.Decimal;
            _alignment = new PageNumberAlignment();
            _first = 1;
            _continue = true;
            _skipFirst = true;
        }

        /// <summary>
        /// Gets or sets the alignment for page numbering.
        /// </summary>
        public PageNumberAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                // Null is rejected, so Alignment is never null.
                if (value == null) throw new ArgumentNullException();
                _alignment = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the page numbering continues to the next section or begins from beginning. 
        /// <remarks>
        /// It is used when the pattern contains _ and is set to [Page #].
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
        /// Gets or sets the number of the first page.
        /// <remarks>
        /// It is used when the pattern contains _ and is set to [Page #].
        /// </remarks>
        /// </summary>
        public int First
        {
            get
            {
                return _first;
            }
            // Any integer is accepted, including zero and negatives.
            set
            {
                _first = value;
            }
        }

        /// <summary>
        /// Gets or sets the format of page numbering.
        /// <remarks>
        /// It is used when the pattern contains _ and is set to [Page #].
        /// </remarks>
        /// </summary>
        public PageNumberFormat Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal offset from page border.
        /// </summary>
        public float OffsetX
        {
            get { return _offsetX; }
            set { _offsetX = value; }
        }

        /// <summary>
        /// Gets or sets the vertical offset from page border.
        /// </summary>
        public float OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }

        /// <summary>
        /// Gets or sets whether the page numbering should be omitted for the first page.
        /// </summary>
        public bool SkipFirst
        {
            get
            {
                return _skipFirst;
            }
            set
            {
                _skipFirst = value;
            }
        }

        /// <summary>
        /// Gets or sets the style to be used for drawing of the page numbering.
        /// </summary>
        public Style Style
        {
            get
            {
                return _style;
            }
            set
            {
                if (value == null) throw new ArgumentNullException();
                _style = value;
            }
        }

        /// <summary>
        /// Gets or sets the template of page numbering.
        /// Use [Page #] to insert the current page number in the document, [LastPageInSection] to insert the last page in a section and [TotalPages] to get the count of the total number of pages.
        /// </summary>
        public string Template
        {
            get
            {
                return _template;
            }
            set
            {
                // The resolved template is rebuilt only when the value changes, so assigning the
                // same string costs nothing.
                if (_template != value)
                {
                    _template = value;

                    // Resolve template
                    cachedTemplate = _template;
                    if (cachedTemplate != null)
                    {
                        // Turns placeholders into format slots 0, 1 and 2, e.g. "[Page #] of
                        // [TotalPages]" becomes "{0} of {2}". Other braces in the text stay as
                        // written and are read as format syntax too.
                        cachedTemplate = cachedTemplate.Replace("[Page #]", @"{0}");
                        cachedTemplate = cachedTemplate.Replace("[LastPageInSection]", @"{1}");
                        cachedTemplate = cachedTemplate.Replace("[TotalPages]", @"{2}");
                    }
                }
            }
        }

        /// <summary>
        /// Null while Template is null.
        /// </summary>
        internal string TemplateResolved
        {
            get
            {
                return cachedTemplate;
            }
        }
    }
}
