/*
 * Records a failure while processing one report item, naming the item by its Name rather than its
 * type. The base constructor stores ItemId from the item first, so the message formatted here
 * already has it. Severity defaults to Error when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    ///     Engine error that occurs on a report item processing
    /// </summary>
    [DataContract]
    public class ReportItemProcessorEngineError : LocalizableEngineError
    {
        #region Constructor

        internal ReportItemProcessorEngineError(ReportItem reportItem, ErrorSeverity errorSeverity = ErrorSeverity.Error) : base(reportItem, errorSeverity)
        {
            this.Message = SR.ReportItemProcessorErrorMsg(this.ItemId);
        }

        internal ReportItemProcessorEngineError(ReportItem reportItem, Exception exception, ErrorSeverity errorSeverity) : base(exception, reportItem, errorSeverity)
        {
            this.Message = SR.ReportItemProcessorErrorMsg(this.ItemId);
        }
        #endregion
    }
}
