/*
 * Hands out rows from a rows manager one index at a time for export, inserting the grid-level
 * header, top summary, bottom summary and footer rows around the data rows. Only a
 * XamGridRowsManager whose GroupedColumn is null gets these extra rows; any other manager passes
 * each index straight to ResolveRowForIndex. The four flags let each extra row appear at most once
 * per instance, so one instance covers one pass over the rows.
 */
namespace Infragistics.Controls.Grids
{
    internal class ExportingRowsManager 
    {
        // At the grid level, header/footer/summary rows are handed out separately from the data rows
        private bool _exportedHeaderRow;
        /// <summary>
        /// Set once the top summary row has been returned or found not to apply.
        /// </summary>
        private bool _exportedHeaderSummaryRow;
        /// <summary>
        /// Set once the footer row has been returned or skipped because the footer is not visible.
        /// </summary>
        private bool _exportedFooterRow;
        private bool _exportedFooterSummaryRow;

        /// <summary>
        /// Decides once, by the manager's type, whether the extra grid-level rows apply.
        /// </summary>
        public ExportingRowsManager(RowsManagerBase rowsManager)
        {
            this.RowsManager = rowsManager;
            this.IsGridLevelRowsManager = rowsManager is XamGridRowsManager;
        }

        /// <summary>
        /// Retrieves the requested row for processing. At the grid level, header/footer/summary rows are returned before the data rows.
        /// </summary>
        /// <param name="index">Index for the row in the rows manager</param>
        /// <param name="returnRow">Actual row of data (header/footer/summary/content/group by).</param>
        /// <returns>Returns whether or not to continue processing this row.</returns>
        public bool GetRowForIndex(int index, out RowBase returnRow)
        {
            // A false result means returnRow is an inserted header, summary or footer row and the
            // caller should ask for the same index again. For example, at index 0 with a visible
            // header and a top summary, three calls return the header, then the top summary, then
            // the data row with true.
            returnRow = null;
            // A negative index returns true with a null row.
            if (index >= 0)
            {
                // this will only execute at the grid level of summaries
                if (this.IsGridLevelRowsManager)
                {
                    RowsManager manager = this.RowsManager as RowsManager;

                    // Grouped grids skip the inserted rows and go straight to ResolveRowForIndex.
                    if (this.IsGridLevelRowsManager && manager.GroupedColumn == null)
                    {
                        XamGridRowsManager rowsManager = (XamGridRowsManager)this.RowsManager;

                        if (index == 0)
                        {
                            if (!this._exportedHeaderRow || !this._exportedHeaderSummaryRow)
                            {
                                if (!this._exportedHeaderRow && rowsManager.ColumnLayout.HeaderVisibilityResolved == System.Windows.Visibility.Visible)
                                {
                                    returnRow = rowsManager.HeaderRow;
                                    this._exportedHeaderRow = true;
                                    return false;
                                }

                                this._exportedHeaderRow = true;
                                if (!this._exportedHeaderSummaryRow)
                                {
                                    if (rowsManager.ColumnLayout.SummaryRowSettings.AllowSummaryRowResolved == SummaryRowLocation.TopAndBottom || rowsManager.ColumnLayout.SummaryRowSettings.AllowSummaryRowResolved == SummaryRowLocation.Top)
                                    {
                                        returnRow = rowsManager.SummaryRowTop;
                                        this._exportedHeaderSummaryRow = true;
                                        return false;
                                    }
                                }
                                this._exportedHeaderSummaryRow = true;
                            }
                        }

                        // Indexes at or past FullRowCount produce the bottom summary and then the
                        // footer. With FullRowCount 0, index 0 passes through both blocks and
                        // yields the header, top summary, bottom summary and footer, then the
                        // ResolveRowForIndex result.
                        if (returnRow == null && index >= rowsManager.FullRowCount)
                        {
                            if (!this._exportedFooterSummaryRow)
                            {
                                if (rowsManager.ColumnLayout.SummaryRowSettings.AllowSummaryRowResolved == SummaryRowLocation.TopAndBottom || rowsManager.ColumnLayout.SummaryRowSettings.AllowSummaryRowResolved == SummaryRowLocation.Bottom)
                                {
                                    returnRow = rowsManager.SummaryRowBottom;
                                    this._exportedFooterSummaryRow = true;
                                    return false;
                                }
                            }
                            this._exportedFooterSummaryRow = true;
                            if (!this._exportedFooterRow && rowsManager.ColumnLayout.FooterVisibilityResolved == System.Windows.Visibility.Visible)
                            {
                                returnRow = rowsManager.FooterRow;
                                this._exportedFooterRow = true;
                                return false;
                            }
                            this._exportedFooterRow = true;
                        }
                    }
                }

                // return the row.
                returnRow = this.RowsManager.ResolveRowForIndex(index);
            }
            return true;
        }

        #region Properties
        public RowsManagerBase RowsManager { get; private set; }
        private bool IsGridLevelRowsManager { get; set; }
        #endregion //Properties
    }
}
