/*
 * Records a chart-related error against a report item, with a message built from the item's type
 * name. Both constructors let the base class store the item's Name and runtime type name first,
 * then format the message from that stored type name.
 */
using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the data source binding.
    /// </summary>
    [DataContract]
	public class ChartInvalidValueMemberPathEngineError : LocalizableEngineError
	{
        #region Constructor

        internal ChartInvalidValueMemberPathEngineError(ReportItem reportItem, ErrorSeverity errorSeverity)
			: base(reportItem, errorSeverity)
        {
            // ItemTypeString is already set here, because the base constructor runs before this
            // body.
            this.Message = SR.ChartInvalidValueMemberPathErrorMsg(this.ItemTypeString);
        }

        internal ChartInvalidValueMemberPathEngineError(ReportItem reportItem, Exception exception, ErrorSeverity errorSeverity)
			: base(exception, reportItem, errorSeverity)
        {
            // Passing an exception only changes which base constructor runs; the message is the
            // same.
            this.Message = SR.ChartInvalidValueMemberPathErrorMsg(this.ItemTypeString);
        }
        #endregion
	}
}
