using System;
using System.Linq;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine.Controls
{
    /// <summary>
    /// Represents a measurer for <see cref="TableRecord"/>.
    /// </summary>
    internal class TableRecordMeasurer : IReportItemMeasurer
    {
        #region Members

        private readonly TableRecord _record;
        private readonly Instance.Table _table;
        private readonly IControlModelManager _controlModel;
        private readonly double _gridLinesThickness;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="TableRecordMeasurer"/>.
        /// </summary>
        /// <param name="item">The related measurable class.</param>
        /// <param name="controlModel">Control model already instantiated.</param>
        [ControlMeasurerFactory(typeof(Instance.TableRecord))]
        public static IReportItemMeasurer TableRecordMeasurerFactory(Instance.ReportItem item, IControlModelManager controlModel)
        {
            return new TableRecordMeasurer((TableRecord)item, controlModel);
        }

        public TableRecordMeasurer(TableRecord record, IControlModelManager controlModel)
        {
            _record = record;
            // A record whose parent is not a table gets a grid line thickness of zero.
            _table = _record.Parent as Instance.Table;
            _controlModel = controlModel;
            _gridLinesThickness = _table != null ? _table.GridLinesThickness.InPixels : 0;
        }

        #endregion

        #region IReportItemMeasurer Implementation

        /// <summary>
        /// Measures the record and the record's fields.
        /// Updates the record height with the maximum height of it's fields.
        /// </summary>
        public bool MeasureAndRelayout()
        {
            var hasChanged = false;
            var unspannedFieldsHeight = 0.0;
            var maxRecordHeight = _record.HeightInPx;

            foreach (var field in _record.Fields)
            {
                var currentRowSpan = Cell.GetRowSpan(field.Item.RelatedReportItem);
                var measurer = _controlModel.ControlModel.GetMeasurer(field);
                var measureResult = measurer.MeasureAndRelayout();
                if (measureResult)
                {
                    hasChanged = true;
                    // Keep the maximum height of the fields for filling the gap in case height increases
                    // and the records get their heights based on them
                    if(currentRowSpan == 1)
                        unspannedFieldsHeight = Math.Max(unspannedFieldsHeight, field.HeightInPx);
                }
                maxRecordHeight = Math.Max(maxRecordHeight, field.HeightInPx + _gridLinesThickness);
            }

            //// In the case the measurement is no accurate (control bigger than function)
            //// we adjust the fields' heights to the height of the highest field.
            if(hasChanged && _record.HeightInPx < unspannedFieldsHeight + _gridLinesThickness)
            {
                _record.HeightInPx = unspannedFieldsHeight + _gridLinesThickness;

                foreach (var field in _record.Fields.Where(f => Cell.GetRowSpan(f.Item.RelatedReportItem) == 1))
                {
                    if (field.HeightInPx < unspannedFieldsHeight)
                    {
                        field.Item.HeightInPx = field.HeightInPx = unspannedFieldsHeight;
                    }
                    maxRecordHeight = Math.Max(maxRecordHeight, field.HeightInPx + _gridLinesThickness);
                }
            }
            _record.maxHeight = maxRecordHeight;
            return hasChanged;
        }

        #endregion
    }
}
