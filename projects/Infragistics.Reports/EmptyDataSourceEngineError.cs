/*
 * Records that a report item's data source yielded no records, naming the item by its runtime type
 * name. The message relies on the base class having stored ItemId and ItemTypeString before this
 * body formats it.
 */
using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Data sources error. Data source contains no records.
    /// </summary>
    [DataContract]
	public class EmptyDataSourceEngineError : LocalizableEngineError
	{
        #region Constructor

        internal EmptyDataSourceEngineError(ReportItem reportItem, ErrorSeverity errorSeverity)
			: base(reportItem, errorSeverity)
        {
            this.Message = SR.EmptyDataSourceErrorMsg(this.ItemTypeString);
        }

        internal EmptyDataSourceEngineError(ReportItem reportItem, Exception exception, ErrorSeverity errorSeverity)
			: base(exception, reportItem, errorSeverity)
        {
            this.Message = SR.EmptyDataSourceErrorMsg(this.ItemTypeString);
        }

        #endregion
    }
}
