/*
 * Holds mutable export progress for one ExportingRowsManager: a data-row index starting at 0, a
 * column start index, an outline level, an initialization flag, and a map from each column to a
 * merged-cell region.
 */
using System.Collections.Generic;
using Infragistics.Documents.Excel;

namespace Infragistics.Controls.Grids
{
    internal class ExcelTimerTrackingObject
    {
        private Dictionary<ColumnBase, WorksheetMergedCellsRegion> _mergeCell;

        internal ExcelTimerTrackingObject(ExportingRowsManager rm)
        {
            CurrentDataRowExportIndex = 0;
            this.RowsManager = rm;
        }

        public ExportingRowsManager RowsManager { get; set; }

        public bool IsInitialized { get; set; }

        public int CurrentDataRowExportIndex { get; set; }

        public int CurrentColumnStartIndex { get; set; }

        public int OutlineLevel { get; set; }

        public Dictionary<ColumnBase, WorksheetMergedCellsRegion> MergeCell
        {
            get
            {
                // The map is created on first access, so callers never receive null and can add
                // entries directly.
                if (_mergeCell == null)
                {
                    _mergeCell = new Dictionary<ColumnBase, WorksheetMergedCellsRegion>();
                }
                return _mergeCell;
            }
        }
    }
}
