/*
 * Holds a section page panel's size, blank flag and box settings. Background, Borders, Paddings
 * and Margins are created lazily on first read. Width, Height and Blank keep their defaults (0, 0,
 * false) until set. Process visits the page, then each content element in order, then calls Exit.
 */
namespace Infragistics.Documents.Reports.Report.Section
{
    using System;

    internal class SectionPage : Panel, ISectionPage
    {
        private bool _blank;
        private float _width;
        private float _height;
        private Borders _borders;
        private Margins _margins;
        private Paddings _paddings;
        private Background _background;

        public SectionPage(Report report)
            : base(report)
        {
        }

        #region ISectionPage Members

        /// <summary>
        /// The getter never returns null. Assigning null only makes the next read build a fresh
        /// default object, which drops any earlier settings.
        /// </summary>
        public Background Background
        {
            get
            {
                if (_background == null) _background = new Background();
                return _background;
            }
            set
            {
                _background = value;
            }
        }

        public bool Blank
        {
            get
            {
                return _blank;
            }
            set
            {
                _blank = value;
            }
        }

        /// <summary>
        /// Same lazy creation as Background: reading Borders always yields an object that can be
        /// modified in place.
        /// </summary>
        public Borders Borders
        {
            get
            {
                if (_borders == null) _borders = new Borders();
                return _borders;
            }
            set
            {
                _borders = value;
            }
        }

        public float Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Created on first read like the other box settings, so callers can set values without
        /// assigning an object first.
        /// </summary>
        public Paddings Paddings
        {
            get
            {
                if (_paddings == null) _paddings = new Paddings();
                return _paddings;
            }
            set
            {
                _paddings = value;
            }
        }

        /// <summary>
        /// Created on first read; assigning null resets it to a new default on the next read.
        /// </summary>
        public Margins Margins
        {
            get
            {
                if (_margins == null) _margins = new Margins();
                return _margins;
            }
            set
            {
                _margins = value;
            }
        }

        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }
        #endregion

        #region Element members
        /// <summary>
        /// Children are visited between Process and Exit, in content order.
        /// </summary>
        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            foreach (Element element in _content)
            {
                element.Process(visitor);
            }
            visitor.Exit(this);
        }

        public override ElementType Type
        {
            get
            {
                return ElementType.Page;
            }
        }
        #endregion
    }
}
