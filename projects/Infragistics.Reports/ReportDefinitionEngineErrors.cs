using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Encapsulates an engine error raised when the report could not be read by the engine.
    /// </summary>
    [DataContract]
    public class CannotReadReportEngineError : ReportDefinitionEngineError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CannotReadReportEngineError"/> class.
        /// </summary>
        /// <param name="reportUri">The URI specifying the location of the report definition.</param>
        /// <param name="detailedError">An error message containing an exact description of the reason the report could not be read.</param>
        public CannotReadReportEngineError(Uri reportUri, string detailedError, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(errorSeverity)
        {
            DataContract.NotNull(reportUri, "reportUri");
            DataContract.NotNull(detailedError, "detailedError");

            this.ReportUri = reportUri;
            this.DetailedError = detailedError;
            // The message uses both the location and the detail, so both are checked and stored
            // before it is built.
            this.Message = SR.CannotReadReportErrorMsg(this.ReportUri, this.DetailedError);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CannotReadReportEngineError"/> class.
        /// </summary>
        /// <param name="detailedError">An error message containing an exact description of the reason the report could not be read.</param>
        public CannotReadReportEngineError(string detailedError, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(errorSeverity)
        {
            DataContract.NotNull(detailedError, "detailedError");
            this.DetailedError = detailedError;
            // This uses the stream variant of the resource, which takes only the detail and no
            // URI.
            this.Message = SR.CannotReadReportStreamErrorMsg(this.DetailedError);
        }

        /// <summary>
        /// Gets an error message containing an exact description of the reason the report could not be read.
        /// </summary>
        [DataMember(Name = "DetailedError")]
        public string DetailedError { get; set; }
    }

    /// <summary>
    /// Encapsulates an engine error raised when one or more elements of the report definition
    /// could not be converted into appropriate report items due to invalid expressions.
    /// </summary>
    [DataContract]
    public class ParseExpressionEngineError : LocalizableEngineError
    {
        /// <summary>
        /// Stores the failing expression and the parser's error text. Both must be non-null.
        /// </summary>
        internal ParseExpressionEngineError(string expression, string parseError, ReportItem reportItem,
            ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(reportItem, errorSeverity)
        {
            DataContract.NotNull(expression, "expression");
            DataContract.NotNull(parseError, "parseError");
            this.Expression = expression;
            this.ParseError = parseError;
        }

        internal ParseExpressionEngineError(string expression, string parseError, System.Exception exception,
            ReportItem reportItem, ErrorSeverity errorSeverity)
            : base(exception, reportItem, errorSeverity)
        {
            DataContract.NotNull(expression, "expression");
            DataContract.NotNull(parseError, "parseError");
            this.Expression = expression;
            this.ParseError = parseError;
            // Argument order is parse error, then expression, then item type. This differs from
            // the order of the constructor parameters.
            this.Message = SR.ParseExpressionErrorMsg(this.ParseError, this.Expression, this.ItemTypeString);
        }

        /// <summary>
        /// Gets the expression on which the engine failed.
        /// </summary>
        [DataMember(Name = "Expression")]
        public string Expression { get; set; }

        /// <summary>
        /// Gets the parse error from the newly created <see cref="ParseExpressionEngineError"/> instance.
        /// </summary>
        [DataMember(Name = "ParseError")]
        public string ParseError { get; set; }
    }

    /// <summary>
    /// Encapsulates an engine error raised when one of the post processing expressions contains a reference
    /// to an unsupported element of the report definition.
    /// </summary>
    [DataContract]
    public class PostProcessingExpressionLocationEngineError : LocalizableEngineError
    {
        internal PostProcessingExpressionLocationEngineError(string expression,
            string expressionLocationItem, ReportItem reportItem, ErrorSeverity errorSeverity)
            : base(reportItem, errorSeverity)
        {
            DataContract.NotNull(expression, "expression");
            DataContract.NotNull(expressionLocationItem, "expressionLocationItem");
            this.Expression = expression;
            this.ExpressionLocationItem = expressionLocationItem;
            // The location item is passed last, after the item type, so the message names the
            // unsupported element after the owning item.
            this.Message = SR.PostProcessingExpressionLocationErrorMsg(this.Expression, this.ItemTypeString, 
                this.ExpressionLocationItem);
        }

        internal PostProcessingExpressionLocationEngineError(string expression,
            string expressionLocationItem, System.Exception exception, ReportItem reportItem, ErrorSeverity errorSeverity)
            : base(exception, reportItem, errorSeverity)
        {
            DataContract.NotNull(expression, "expression");
            DataContract.NotNull(expressionLocationItem, "expressionLocationItem");
            this.Expression = expression;
            this.ExpressionLocationItem = expressionLocationItem;
            this.Message = SR.PostProcessingExpressionLocationErrorMsg(this.Expression, this.ItemTypeString, 
                this.ExpressionLocationItem);
        }

        /// <summary>
        /// Gets the expression location item.
        /// </summary>
        [DataMember(Name = "ExpressionLocationItem")]
        public string ExpressionLocationItem { get; set; }
        /// <summary>
        /// Gets the expression.
        /// </summary>
        [DataMember(Name = "Expression")]
        public string Expression { get; set; }
    }

    /// <summary>
    /// Encapsulates an engine error raised when the report contains a parameter that is defined recursively.
    /// </summary>
    [DataContract]
    public class RecursiveParameterDefinitionEngineError : EngineError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecursiveParameterDefinitionEngineError"/> class.
        /// </summary>
        /// <param name="parameterName">The parameter name that is recursively defined.</param>
        /// <param name="dataSourceName"> The name of the data source the parameters were reference to.</param>
        public RecursiveParameterDefinitionEngineError(string parameterName, string dataSourceName)
        {
            // Neither name is kept as a property. They appear only in the message, so they are not
            // serialized as separate members.
            DataContract.NotNull(parameterName, "parameterName");
            DataContract.NotNull(dataSourceName, "dataSourceName");
            // The message is the only state this error adds. There is no severity argument, so the
            // base class default applies.
            this.Message = SR.ParameterRecursionErrorMsg(parameterName, dataSourceName);
        }
    }

    /// <summary>
    /// Encapsulates an engine error raised when the report definition contains a structural issue.
    /// </summary>
    [DataContract]
    public class ReportStructureEngineError : EngineError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportStructureEngineError"/> class.
        /// </summary>
        /// <param name="structuralErrorMessage">An error message which should contain information about missing or invalid report section(s).</param>
        /// <param name="errorSeverity">Serverity of the error, Info, Warning, Error and Fatal</param>
        public ReportStructureEngineError(string structuralErrorMessage, ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // StructuralErrorMessage is kept as a serialized member of its own, separate from
            // Message.
            DataContract.NotNull(structuralErrorMessage, "structuralErrorMessage");
            this.StructuralErrorMessage = structuralErrorMessage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportStructureEngineError"/> class.
        /// </summary>
        /// <param name="structuralErrorMessage">An error message which should contain information about missing or invalid report section(s).</param>
        /// <param name="exception">The exception caught during the structural report test which caused the current engine error.</param>
        public ReportStructureEngineError(string structuralErrorMessage, System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            DataContract.NotNull(structuralErrorMessage, "structuralErrorMessage");
            this.StructuralErrorMessage = structuralErrorMessage;
            // Here the caller's text becomes the message as is, with no localized resource wrapped
            // around it.
            this.Message = structuralErrorMessage;
        }

        /// <summary>
        /// Gets an error message which contains information about missing or invalid report section(s).
        /// </summary>
        [DataMember(Name = "StructuralErrorMessage")]
        public string StructuralErrorMessage { get; set; }
    }

}
