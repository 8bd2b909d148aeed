/*
 * Records a chart member-path error against a report item, with a message formatted from the
 * item's full runtime type name. Each constructor relies on the base class having filled
 * ItemTypeString before its own body runs.
 */
using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the data source binding.
    /// </summary>
    [DataContract]
	public class ChartMemberPathEngineError : LocalizableEngineError
	{
        #region Constructor

        internal ChartMemberPathEngineError(ReportItem reportItem, ErrorSeverity errorSeverity)
			: base(reportItem, errorSeverity)
        {
            // Both constructors build the same message; the exception, when given, is kept by the
            // base class.
            this.Message = SR.ChartMemberPathErrorMsg(this.ItemTypeString);
        }

        internal ChartMemberPathEngineError(ReportItem reportItem, Exception exception, ErrorSeverity errorSeverity)
			: base(exception, reportItem, errorSeverity)
        {
            this.Message = SR.ChartMemberPathErrorMsg(this.ItemTypeString);
        }
        #endregion
	}
}
