/*
 * A divider row with an Inner flag that QuickTable.Measure reads to choose where to stack it;
 * Measure reserves its height only while laying out rows and places it only when the table goes on
 * to another area. Process passes the divider and then each of its cells to the visitor, closed by
 * Exit.
 */
using System;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    internal class QuickTableDivider : QuickTableRow, IQuickTableDivider
    {
        /// <summary>
        /// True places the divider directly below the cells, above the footer; false places it
        /// below the footer.
        /// </summary>
        private bool _inner;

        public QuickTableDivider ( Report report, QuickTable table )
            : base (report, table)
        {
        }

        #region IQuickTableDivider Members

        /// <summary>
        /// Returns or sets flag that defines whether divider is inner or not.
        /// </summary>
        public bool Inner
        {
            get
            {
                return this._inner;
            }
            set
            {
                this._inner = value;
            }
        }

        #endregion

        #region Element Members

        public override ElementType Type
        {
            get
            {
                return ElementType.QuickTableDivider;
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
    }
}
