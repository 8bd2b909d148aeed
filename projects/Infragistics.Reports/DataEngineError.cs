using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Base class for data source related errors.
    /// </summary>
    [DataContract]
    public class DataEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="DataEngineError"/>.
        /// </summary>
        /// <param name="dataSourceName">The name of the data related item that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public DataEngineError(String dataSourceName, ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The name is required before it is stored and used to build the message.
            DataContract.NotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
            // Derived error types set Message again after this base constructor has run.
            this.Message = SR.DataErrorMsg(this.DataSourceName);
        }

        /// <summary>
        /// Constructor for <see cref="DataEngineError"/>.
        /// </summary>
        /// <param name="dataSourceName">The name of the data related item that caused this error.</param>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public DataEngineError(String dataSourceName, Exception exception, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(exception, errorSeverity)
        {
            DataContract.NotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
            this.Message = SR.DataErrorMsg(this.DataSourceName);
        }

        /// <summary>
        /// The name of the dataset or data source that caused this error.
        /// </summary>
        [DataMember(Name = "DataSourceName")]
        public string DataSourceName { get; set; }

        /// <summary>
        /// A string that represents this instance.
        /// </summary>
        /// <returns>A string that represents this instance.</returns>
        public override string ToString()
        {
            // Puts the name after the message, even when the message already contains it.
            return this.Message + " - " + this.DataSourceName;
        }
    }
}
