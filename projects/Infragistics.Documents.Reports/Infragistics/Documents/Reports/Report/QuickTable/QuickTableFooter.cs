/*
 * A footer row with a Repeat flag that QuickTable.Measure reads when reserving and placing the
 * footer; Process hands the footer and then each of its cells to the visitor, closed by Exit.
 */
using System;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    internal class QuickTableFooter : QuickTableRow, IQuickTableFooter
    {
        /// <summary>
        /// True: reserved and placed in every area. False: reserved once the last row is reached or
        /// in flush mode, and placed only where the table ends.
        /// </summary>
        private bool _repeat;

        public QuickTableFooter ( Report report, QuickTable table )
            : base(report, table)
        {
        }

        #region IQuickTableFooter Members

        /// <summary>
        /// Returns or sets flag that defines whether footer is replayed on every page or not.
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
                return ElementType.QuickTableFooter;
            }
        }

        #endregion
    }
}
