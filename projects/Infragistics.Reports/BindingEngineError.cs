using System;
using System.Runtime.Serialization;
using Infragistics.Reports.Engine;

namespace Infragistics.Reports
{
    /// <summary>
    ///     Engine error that occurs on a report item processing
    /// </summary>
    [DataContract]
    internal class BindingEngineError : LocalizableEngineError
    {
        #region Constructor

        public BindingEngineError(String binding, ReportItem reportItem, ErrorSeverity errorSeverity)
            : base(reportItem, errorSeverity)
        {
            DataContract.NotNull(binding, "binding");
            this.Binding = binding;
            this.Message = SR.BindingErrorMsg;
        }

        public BindingEngineError(String binding, ReportItem reportItem, Exception exception, ErrorSeverity errorSeverity)
            : base(exception, reportItem, errorSeverity)
        {
            DataContract.NotNull(binding, "binding");
            this.Binding = binding;
            this.Message = SR.BindingErrorMsg;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the binding value.
        /// </summary>
        [DataMember(Name = "Binding")]
        public string Binding { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a string representation for current class.
        /// </summary>
        public override string ToString()
        {
            // Gives only the message; the binding text does not appear in the result.
            return Message;
        }
        #endregion
    }
}
