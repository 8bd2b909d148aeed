/*
 * Holds the settings shared by quick-table cells: alignment, borders, margins, paddings,
 * background, column span and the width given for layout. The public getters create a settings
 * object on first read so callers can change it in place. The internal Resolved getters instead
 * return a shared static default, without allocating, when nothing was set. Subclasses lay out
 * with ActiveWidth, which Reset sets back to zero.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    internal abstract class QuickTableCell : Element
    {
        // Fields
        protected ContentAlignment _alignment;
        protected Borders _borders;
        /// <summary>
        /// These defaults are shared by every cell that has no value of its own, so an object
        /// returned by a Resolved getter must not be changed.
        /// </summary>
        private static Margins DefaultMargins = new Margins();
        private static ContentAlignment DefaultAlignment = new ContentAlignment();
        private static Borders DefaultBorders = new Borders();
        private Margins _margins;
        protected Paddings _paddings;
        protected Background _background;
        protected int _colSpan;
        protected float _activeWidth;

        public QuickTableCell(Report report)
            : base(report)
        {
            // A new cell spans one column.
            _colSpan = 1;
        }

        // Properties
        public float ActiveWidth
        {
            get { return _activeWidth; }
            set { _activeWidth = value; }
        }

        public ContentAlignment Alignment
        {
            get
            {
                if (_alignment == null)
                    _alignment = new ContentAlignment();
                return _alignment;
            }
            set { _alignment = value; }
        }

        internal ContentAlignment AlignmentResolved
        {
            get
            {
                // Unlike the Alignment getter, this one never creates or stores an object.
                return (_alignment == null) ? DefaultAlignment : _alignment;
            }
        }

        public Background Background
        {
            get
            {
                if (_background == null)
                    _background = new Background();
                return _background;
            }
            set
            {
                _background = value;
            }
        }

        public Borders Borders
        {
            get
            {
                if (_borders == null)
                    _borders = new Borders();
                return _borders;
            }
            set { _borders = value; }
        }

        internal Borders BordersResolved
        {
            get { return (_borders == null) ? DefaultBorders : _borders; }
        }

        public int ColSpan
        {
            get { return _colSpan; }
            set
            {
                // Column span must be at least one; zero or a negative value throws and leaves the
                // span unchanged.
                if (value < 1) throw new ArgumentOutOfRangeException(null, "[1, ...]");
                _colSpan = value;
            }
        }

        public Paddings Paddings
        {
            get
            {
                if (_paddings == null)
                    _paddings = new Paddings();
                return _paddings;
            }
            set
            {
                _paddings = value;
            }
        }

        public Margins Margins
        {
            get
            {
                if (_margins == null)
                    _margins = new Margins();
                return _margins;
            }
            set
            {
                _margins = value;
            }
        }

        internal Margins MarginsResolved
        {
            get
            {
                return (_margins == null) ? DefaultMargins : _margins;
            }
        }

        // Methods
        public virtual void Align(Area area)
        {
        }

        /// <summary>
        /// Clears the width set for the last layout, so it must be given again before the next
        /// measure; base.Reset runs afterwards.
        /// </summary>
        public override void Reset()
        {
            _activeWidth = 0;
            base.Reset();
        }
    }
}
