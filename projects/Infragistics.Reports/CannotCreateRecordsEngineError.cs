using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error when records cannot be created.
    /// </summary>
    [DataContract]
    public class CannotCreateRecordsEngineError : DataEngineError
    {
        /// <summary>
        /// Constructor for <see cref="CannotCreateRecordsEngineError"/>.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source where some error occurred when creating records.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public CannotCreateRecordsEngineError(String dataSourceName, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(dataSourceName, errorSeverity)
        {
            // Replaces the general data message that the base constructor set.
            this.Message = SR.CannotCreateRecordsErrorMsg(this.DataSourceName);
        }

        /// <summary>
        /// Constructor for <see cref="CannotCreateRecordsEngineError"/>.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source where some error occurred when creating records.</param>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public CannotCreateRecordsEngineError(String dataSourceName, Exception exception, ErrorSeverity errorSeverity)
            : base(dataSourceName, exception, errorSeverity)
        {
            // Replaces the general data message that the base constructor set.
            this.Message = SR.CannotCreateRecordsErrorMsg(this.DataSourceName);
        }
    }
}
