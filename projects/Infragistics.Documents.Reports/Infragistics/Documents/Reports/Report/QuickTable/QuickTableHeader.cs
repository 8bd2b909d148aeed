/*
 * A header row with a Repeat flag that QuickTable.Measure reads when deciding whether to measure
 * and place the header; Process hands the header and then each of its cells to the visitor, closed
 * by Exit.
 */
using System;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    internal class QuickTableHeader : QuickTableRow, IQuickTableHeader
    {
        /// <summary>
        /// True: measured and placed in every area. False: only while the table has emitted no
        /// body, so only the first area that receives rows gets it.
        /// </summary>
        private bool _repeat;

        public QuickTableHeader ( Report report, QuickTable table )
            : base(report, table)
        {
        }

        #region IQuickTableHeader Members

        /// <summary>
        /// Returns or sets flag that defines whether header is replayed on every page or not.
        /// </summary>
        public bool Repeat
        {
            get
            {
                return this._repeat;
            }
            set
            {
                this._repeat = value;
            }
        }

        #endregion

        #region Render Members

        public override void Process ( Visitor visitor )
        {
            visitor.Process(this);

            foreach (QuickTableCell cell in this._cells)
                cell.Process(visitor);

            visitor.Exit(this);
        }

        #endregion

        #region Element Members

        public override ElementType Type
        {
            get
            {
                return ElementType.QuickTableHeader;
            }
        }

        #endregion
    }
}
