/*
 * Measures a table field by delegating to the measurer of the report item it wraps. When that item
 * grows, its new height is copied onto the field, where the record measurer reads field heights.
 */
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine.Controls
{
    /// <summary>
    /// Represents a measurer for <see cref="TableRecordField"/>.
    /// </summary>
    internal class TableRecordFieldMeasurer : IReportItemMeasurer
    {
        #region Members

        private readonly TableRecordField _field;
        private readonly IControlModelManager _controlModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="TableRecordFieldMeasurer"/>.
        /// </summary>
        /// <param name="item">The related measurable class.</param>
        /// <param name="controlModel">Control model already instantiated.</param>
        [ControlMeasurerFactory(typeof(Instance.TableRecordField))]
        public static IReportItemMeasurer TableRecordFieldMeasurerFactory(Instance.ReportItem item, IControlModelManager controlModel)
        {
            return new TableRecordFieldMeasurer((TableRecordField)item, controlModel);
        }

        public TableRecordFieldMeasurer(TableRecordField field, IControlModelManager controlModel)
        {
            _field = field;
            _controlModel = controlModel;
        }

        #endregion

        #region IReportItemMeasurer Implementation

        public bool MeasureAndRelayout()
        {
            // The measurer is chosen by the wrapped item's type, so a label inside a field is
            // measured by the label measurer.
            var measurer = _controlModel.ControlModel.GetMeasurer(_field.Item);
            if (measurer.MeasureAndRelayout())
            {
                // The height is copied only when the inner measurer reports a change; otherwise
                // the field keeps its current height and false is returned.
                _field.HeightInPx = _field.Item.HeightInPx;
                return true;
            }
            return false;
        }

        #endregion
    }
}
