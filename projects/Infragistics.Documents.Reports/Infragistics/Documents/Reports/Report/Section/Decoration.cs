/*
 * Holds panel content that appears only on selected pages of a section. InRange first filters the
 * one-based page number by MasterRange, then by the Range list, where an empty list accepts every
 * page. Process visits the decoration, then each content element in order, then calls Exit.
 */
namespace Infragistics.Documents.Reports.Report.Section
{
    using System;
    using System.Collections.Generic;

    internal class Decoration : Panel, IDecoration
    {
        private bool _rear;
        private MasterRange _masterRange;
        private RangeCollection _ranges;

        public Decoration(Report report)
            : base(report)
        {
            // By default every page matches: no parity filter and no ranges.
            _masterRange = MasterRange.All;
            _ranges = new RangeCollection();
        }

        #region IDecoration Members

        public MasterRange MasterRange
        {
            get
            {
                return _masterRange;
            }
            set
            {
                _masterRange = value;
            }
        }

        public RangeCollection Ranges
        {
            get
            {
                return _ranges;
            }
        }

        public bool Rear
        {
            get
            {
                return _rear;
            }
            set
            {
                _rear = value;
            }
        }

        /// <summary>
        /// A default range starts at page 1 and has no end, so it matches every page from 1 up.
        /// </summary>
        public IRange AddRange()
        {
            Range pageRange = new Range();
            _ranges.Add(pageRange);
            return pageRange;
        }

        public IRange AddRange(int start, int end)
        {
            Range pageRange = new Range(start, end);
            _ranges.Add(pageRange);
            return pageRange;
        }
        #endregion

        /// <summary>
        /// pageIndex is zero-based; parity and ranges use number = pageIndex + 1. Example: index 0
        /// is page 1, which is odd, so MasterRange.Even rejects it. Index 4 is page 5: with a
        /// single range 3..4 it fails, with 3..-1 it passes.
        /// </summary>
        public bool InRange(int pageIndex)
        {
            // Solve even/odd numbers
            int number = pageIndex + 1;
            switch (_masterRange)
            {
                case MasterRange.All:
                    break;
                case MasterRange.Even:
                    if (number % 2 != 0) return false;
                    break;
                case MasterRange.Odd:
                    if (number % 2 == 0) return false;
                    break;
            }

            // Solve ranges
            if (_ranges.Count == 0) return true;
            // A page passes as soon as any range contains it, so ranges may overlap.
            foreach (Range pageRange in _ranges)
            {
                if (pageRange.Contains(number))
                    return true;
            }

            // Default
            return false;
        }

        #region Element members
        /// <summary>
        /// Children are visited between Process and Exit, so a visitor sees them nested inside the
        /// decoration.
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
                return ElementType.Decoration;
            }
        }
        #endregion
    }

    internal class DecorationCollection : List<Decoration>
    {
    }
}
