using System;
using System.Linq;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine.Controls
{
    /// <summary>
    /// Represents a measurer for <see cref="Instance.Table"/> report items.
    /// </summary>
    internal class TableMeasurer : IReportItemMeasurer
    {
        #region Members

        private readonly Instance.Table _table;
        private readonly IControlModelManager _controlModel;
        private readonly double _gridLinesThickness;
        private readonly double _halfGridLinesThickness;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="TableMeasurer"/>.
        /// </summary>
        /// <param name="item">The related measurable class.</param>
        /// <param name="controlModel">Control model already instantiated.</param>
        [ControlMeasurerFactory(typeof(Instance.Table))]
        public static IReportItemMeasurer TableMeasurerFactory(Instance.ReportItem item, IControlModelManager controlModel)
        {
            return new TableMeasurer((Instance.Table)item, controlModel);
        }

        public TableMeasurer(Instance.Table table, IControlModelManager controlModel)
        {
            _table = table;
            _controlModel = controlModel;
            _gridLinesThickness = _table.GridLinesThickness.InPixels;
            _halfGridLinesThickness = _gridLinesThickness/2;
        }

        #endregion

        #region IReportItemMeasurer Implementation

        /// <summary>
        /// Measures the table and moves it's records accordingly.
        /// Does not re-measure table cells as cells can be re-measured only by their parent record.
        /// </summary>
        /// <returns>True if any of the table's records has changed.</returns>
        public bool MeasureAndRelayout()
        {
            var hasChanged = false;
            double rowExedent = 0;

            foreach (var tableRecord in _table.Records)
            {
                var measurer = _controlModel.ControlModel.GetMeasurer(tableRecord);
                hasChanged |= measurer.MeasureAndRelayout();
                // Accumulate intermediate exedent in the current record
                tableRecord.maxHeight = Math.Max(tableRecord.maxHeight, rowExedent);
                // Calculate next record exedent
                rowExedent = tableRecord.maxHeight - tableRecord.HeightInPx;
            }

            // Spans are redistributed and rows restacked only when some record changed; otherwise
            // positions stay as they were.
            if (hasChanged)
            {
                DistributeRowSpanExedents();
                var borderThickness = _table.BorderThickness;
                // Rows start below the top border plus half a grid line. The final height adds the
                // bottom border and the other half. For example, a 1 px border, 2 px grid lines
                // and rows of 20 and 30 give 1+1+20+30+1+1 = 54.
                var runningY = borderThickness.Top.InPixels + _halfGridLinesThickness;
                rowExedent = 0;
                foreach (var record in _table.Records)
                {
                    record.PositionYInPx = runningY;
                    // Accumulate intermediate exedent in the current record
                    record.maxHeight = Math.Max(record.maxHeight, rowExedent);
                    // Calculate next record exedent
                    rowExedent = record.maxHeight - record.HeightInPx;
                    runningY += record.HeightInPx;
                }   
                runningY += borderThickness.Bottom.InPixels + _halfGridLinesThickness;
                _table.HeightInPx = runningY;
            }

            return hasChanged;
        }

        /// <summary>
        /// Spanning records are handled in row order, so a span's growth is already in place before
        /// later spans sum their rows.
        /// </summary>
        private void DistributeRowSpanExedents()
        {
            // This is quite similar to what is done in record.
            // We only need to consider records that have at least one
            // field with rowspan (or to be simple, that have at least 
            // one field with rowspan greater than one)
            var records = _table.Records
                .Where(record => record.Fields.Any(field => Cell.GetRowSpan(field.Item.RelatedReportItem) > 1))
                .OrderBy(record => record.Row);
            
            foreach (var record in records)
            {
                var row = record.Row;
                var exedent = record.HeightInPx;

                // Get the fields with rowspan
                var fields = record.Fields.Where(field => Cell.GetRowSpan(field.Item.RelatedReportItem) > 1)
                    .OrderByDescending(field => field.HeightInPx);
                foreach (var field in fields)
                {
                    var rowSpan = Cell.GetRowSpan(field.Item.RelatedReportItem);

                    // The span height is the sum of the heights of the rows the field covers,
                    // found by index from its own row.
                    var spanHeight = _table.Records.
                        Where((r, i) => row <= i && i < (row + rowSpan))
                        .Sum(r => r.HeightInPx);
                    
                    // Adapt the exedent and the corresponding row height to maintain the exèdent in the next record
                    if (field.HeightInPx + _gridLinesThickness > spanHeight)
                    {
                        // Extend the height of the row in which the span ends with the exedent remaining
                        _table.Records[row + rowSpan - 1].HeightInPx += field.HeightInPx + _gridLinesThickness - spanHeight;
                        // Also extend shorter fields
                        foreach (var field1 in _table.Records[row + rowSpan - 1].Fields)
                        {
                            // Fields in that last row are stretched to the row's new height less
                            // one grid line, so the cells line up.
                            if (field1.HeightInPx < _table.Records[row + rowSpan - 1].HeightInPx - _gridLinesThickness)
                                field1.Item.HeightInPx = field1.HeightInPx = _table.Records[row + rowSpan - 1].HeightInPx - _gridLinesThickness;
                        }
                        exedent = Math.Max(exedent, field.HeightInPx + _gridLinesThickness);
                        continue;
                    }
                    // Update the height of the item. Remember that the exedent will
                    // be computed by the table and should be ignored at render-time.
                    field.Item.HeightInPx = field.HeightInPx = spanHeight - _gridLinesThickness;
                    exedent = Math.Max(exedent, field.HeightInPx + _gridLinesThickness);
                }
                record.maxHeight = exedent;
            }
        }

        #endregion
    }
}
