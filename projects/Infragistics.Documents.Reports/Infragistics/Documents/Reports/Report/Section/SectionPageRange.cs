/*
 * Describes an inclusive span of one-based page numbers that decorations test pages against. An
 * End of -1 leaves the span open at the top. RangeCollection holds a decoration's spans.
 */
namespace Infragistics.Documents.Reports.Report.Section
{
    using System;
    using System.Collections.Generic;

    internal class Range : IRange
    {
        private int _start;
        private int _end;

        /// <summary>
        /// Defaults to page 1 onward.
        /// </summary>
        public Range()
            : this(1, -1)
        {
        }

        public Range(int start, int end)
        {
            _start = start;
            _end = end;
        }

        #region IRange Members

        public int End
        {
            get
            {
                return _end;
            }
            set
            {
                _end = value;
            }
        }

        public int Start
        {
            get
            {
                return _start;
            }
            set
            {
                _start = value;
            }
        }
        #endregion

        /// <summary>
        /// Example: 3..5 contains 3, 4 and 5 but not 2 or 6, while 3..-1 contains every number from
        /// 3 up.
        /// </summary>
        public bool Contains(int number)
        {
            if (number >= _start)
            {
                if (_end == -1) return true;
                if (number <= _end) return true;
            }
            return false;
        }
    }

    internal class RangeCollection : List<Range>
    {
    }
}
