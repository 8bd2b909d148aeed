/*
 * Fallback measurer for instance items with no discovered factory; it validates its arguments and
 * requests no relayout.
 */
namespace Infragistics.Reports.Engine
{
    internal class DefaultControlMeasurer : IReportItemMeasurer
    {
        #region Constructor
        public DefaultControlMeasurer(Instance.ReportItem item, IControlModelManager controlModel)
        {
            DataContract.NotNull(item, "item");
            DataContract.NotNull(controlModel, "controlModel");
        }
        #endregion

        #region IMeasurer Members

        public bool MeasureAndRelayout()
        {
            // Reports that nothing changed and no relayout is needed.
            return false;
        }
        #endregion
    }
}
