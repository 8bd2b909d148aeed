using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the data source not found.
    /// </summary>
    [DataContract]
    public class DataSourceNotFoundEngineError : DataEngineError
    {
        /// <summary>
        /// Constructor for <see cref="DataSourceNotFoundEngineError"/>.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source that can not be found.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public DataSourceNotFoundEngineError(String dataSourceName, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(dataSourceName, errorSeverity)
        {
            // Replaces the general data message that the base constructor set.
            this.Message = SR.DataSourceNotFoundErrorMsg(this.DataSourceName);
        }

        /// <summary>
        /// Constructor for <see cref="DataSourceNotFoundEngineError"/> for a parameter.
        /// </summary>
        /// <param name="name">The name of the data source that is binded to parameter. Cannot be found.</param>
        /// <param name="parameterName">The name of the parameter that throws the error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public DataSourceNotFoundEngineError(String name, string parameterName, ErrorSeverity errorSeverity)
            : base(name, errorSeverity)
        {
            this.Message = SR.ParameterDataSourceNotFound(this.DataSourceName, parameterName);
        }

        /// <summary>
        /// Constructor for <see cref="DataSourceNotFoundEngineError"/>.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source that can not be found</param>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public DataSourceNotFoundEngineError(String dataSourceName, Exception exception, ErrorSeverity errorSeverity)
            : base(dataSourceName, exception, errorSeverity)
        {
            // Replaces the general data message that the base constructor set.
            this.Message = SR.DataSourceNotFoundErrorMsg(this.DataSourceName);
        }
    }
}
