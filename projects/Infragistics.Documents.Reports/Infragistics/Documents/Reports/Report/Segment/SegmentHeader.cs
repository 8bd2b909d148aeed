/*
 * A segment header group whose Repeat flag starts true and whose visitor pass wraps its children
 * between an enter call and an exit call.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Segment
{
    internal class SegmentHeader: Group, ISegmentHeader
    {
        private bool _repeat ;


        #region SegmentHeader

        public SegmentHeader(Report report) : base(report)
        {
            _repeat = true;
        }


        #endregion //SegmentHeader

        #region ISegmentHeader Members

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

        #region Process(visitor)

        /// <summary>
        /// The visitor sees this header first, then each child in content order, then Exit, so it
        /// can bracket the children's output with the header's context.
        /// </summary>
        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            foreach (Element element in this._content)
            {
                element.Process(visitor);
            }
            visitor.Exit(this);
        }

        #endregion //Process

        #region Type

        public override ElementType Type
        {
            get
            {
                return ElementType.SegmentHeader;
            }
        }

        #endregion //Type
    }
}
