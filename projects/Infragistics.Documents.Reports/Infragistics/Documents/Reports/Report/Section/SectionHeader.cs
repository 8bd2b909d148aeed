/*
 * Describes a section header panel with a height setting and a repeat flag. Repeat starts true and
 * Height starts at 0. Process visits the header, then each content element in order, then calls
 * Exit, so visitors see children nested inside it.
 */
namespace Infragistics.Documents.Reports.Report.Section
{
    using System;
    using System.Collections.Generic;

    internal class SectionHeader : Panel, ISectionHeader
    {
        private bool _repeat;
        private float _height;

        public SectionHeader(Report report)
            : base(report)
        {
            // Height is left at its default of 0 until it is set.
            _repeat = true;
        }

        #region ISectionHeader Members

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

        public bool Repeat
        {
            get
            {
                return _repeat;
            }
            set
            {
                _repeat = value;
            }
        }
        #endregion

        #region Element members
        /// <summary>
        /// Pre-order walk: the header first, then its children, then Exit.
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
                return ElementType.Header;
            }
        }
        #endregion
    }

    internal class SectionHeaderCollection : List<SectionHeader>
    {
    }
}
