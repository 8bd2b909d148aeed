/*
 * Holds the texts of engine errors and validation failures. Fixed messages are constants, and
 * messages that name a data source, item, parameter or expression are methods that fill a
 * composite format string through Format. Every member is static and the class holds no state, so
 * the texts can be built from any thread. The methods take object arguments, so callers pass
 * names, URIs, counts or item types as they are, and Format turns them into text with the current
 * culture.
 */
namespace Infragistics.Reports
{
    using System.Globalization;

    /// <summary>
    /// The message texts of this assembly's engine errors and validators.
    /// </summary>
    internal static class SR
    {
        /// <summary>
        /// Each const text is inlined where it is used. These constants are for failures that carry
        /// no detail, such as a whole step of the engine failing or a session being rejected.
        /// </summary>
        internal const string BindingErrorMsg = "An error occurred while evaluating a binding.";
        internal const string CancelExecutionErrorMsg = "An error occurred while canceling the report processing.";
        internal const string CreateNewSessionErrorMsg = "An error occurred while creating a new report session.";
        internal const string ExporterErrorMsg = "An error occurred while exporting the report.";
        internal const string GeneralValidationErrorMsg = "The report definition is not valid.";
        internal const string GetFragmentsErrorMsg = "An error occurred while getting the report fragments.";
        internal const string GetPageCountErrorMsg = "An error occurred while getting the page count.";
        internal const string GetPageErrorMsg = "An error occurred while getting the page.";
        internal const string GetPageRangeErrorMsg = "An error occurred while getting the page range.";
        internal const string GetParametersErrorMsg = "An error occurred while getting the report parameters.";
        internal const string InvalidPageRangeErrorMsg = "The page range is not valid.";
        internal const string InvalidSessionErrorMsg = "The report session is not valid or has expired.";
        /// <summary>
        /// The three margin texts tell apart a single negative margin from top plus bottom or left
        /// plus right margins that together exceed the page size.
        /// </summary>
        internal const string MarginIsNegativeErrorMsg = "A page margin is negative.";
        internal const string MarginIsTooHighErrorMsg = "The top and bottom margins are higher than the page.";
        internal const string MarginIsTooWideErrorMsg = "The left and right margins are wider than the page.";
        internal const string PlannerErrorMsg = "An error occurred while planning the report data.";
        internal const string ProcessingReportErrorMsg = "An error occurred while processing the report.";
        internal const string ReadPageErrorMsg = "An error occurred while reading a page from the report storage.";
        internal const string RepaginateErrorMsg = "An error occurred while repaginating the report.";
        internal const string ReportDefinitionErrorMsg = "An error occurred while getting the report definition.";
        internal const string ReportNotFoundErrorMsg = "The report definition was not found.";
        internal const string RuntimeDataSourceErrorMsg = "An error occurred while getting a runtime data source.";
        internal const string WritePageErrorMsg = "An error occurred while writing a page to the report storage.";

        /// <summary>
        /// Each method fills the placeholders of its string from its parameters. For example,
        /// CannotReadReportErrorMsg("sales.xml", "missing root") gives "The report 'sales.xml'
        /// could not be read: missing root".
        /// </summary>
        internal static string CannotCreateRecordsErrorMsg(object dataSourceName) { return Format("The records of data source '{0}' could not be created.", dataSourceName); }
        internal static string CannotReadReportErrorMsg(object reportUri, object detail) { return Format("The report '{0}' could not be read: {1}", reportUri, detail); }
        internal static string CannotReadReportStreamErrorMsg(object detail) { return Format("The report could not be read: {0}", detail); }
        internal static string ChartInvalidValueMemberPathErrorMsg(object itemType) { return Format("A value member path of the {0} does not name a numeric member.", itemType); }
        internal static string ChartMemberPathErrorMsg(object itemType) { return Format("A member path of the {0} is missing.", itemType); }
        internal static string DataErrorMsg(object dataSourceName) { return Format("An error occurred while reading data source '{0}'.", dataSourceName); }
        internal static string DataSourceNotFoundErrorMsg(object dataSourceName) { return Format("Data source '{0}' was not found.", dataSourceName); }
        internal static string EmptyDataSourceErrorMsg(object itemType) { return Format("The {0} has no data source.", itemType); }
        internal static string InvalidDataSourceReferenceErrorMsg(object dataSourceName, object itemType) { return Format("Data source '{0}' of the {1} is not valid.", dataSourceName, itemType); }
        internal static string InvalidFilterErrorMsg(object filter, object itemType) { return Format("Filter '{0}' of the {1} is not valid.", filter, itemType); }
        internal static string InvalidGroupReferenceErrorMsg(object itemType, object groupName) { return Format("The {0} refers to group '{1}', which does not exist.", itemType, groupName); }
        /// <summary>
        /// The placeholders are used out of order, so the group name comes first in the text:
        /// ("table1", "g1") gives "Group 'g1' of 'table1' has no group expressions."
        /// </summary>
        internal static string InvalidGroupWithoutGroupExpressions(object itemName, object groupName) { return Format("Group '{1}' of '{0}' has no group expressions.", itemName, groupName); }
        internal static string InvalidHexadecimalColorErrorMsg(object value) { return Format("'{0}' is not a valid hexadecimal color.", value); }
        /// <summary>
        /// The property argument is inserted as given, so the caller's wording starts the sentence.
        /// A numeric limit follows the culture: MeasureIsNotGreaterThanErrorMsg("Width", 0.5) gives
        /// "Width must be greater than 0,5." under a culture that uses a comma as its decimal
        /// separator.
        /// </summary>
        internal static string MeasureIsNanErrorMsg(object property) { return Format("{0} is not a number.", property); }
        internal static string MeasureIsNegativeErrorMsg(object property) { return Format("{0} is negative.", property); }
        internal static string MeasureIsNotGreaterThanErrorMsg(object property, object limit) { return Format("{0} must be greater than {1}.", property, limit); }
        internal static string MeasureIsNotPositiveErrorMsg(object property) { return Format("{0} must be positive.", property); }
        internal static string ParameterDataSourceNotFound(object dataSourceName, object parameterName) { return Format("Data source '{0}' of parameter '{1}' was not found.", dataSourceName, parameterName); }
        internal static string ParameterLabelMemberErrorMsg(object parameterName, object dataSourceName) { return Format("Parameter '{0}' reads data source '{1}' but names no label member.", parameterName, dataSourceName); }
        internal static string ParameterValueMemberErrorMsg(object parameterName, object dataSourceName) { return Format("Parameter '{0}' reads data source '{1}' but names no value member.", parameterName, dataSourceName); }
        internal static string ParameterRecursionErrorMsg(object parameterName, object dataSourceName) { return Format("Parameter '{0}' refers to itself through data source '{1}'.", parameterName, dataSourceName); }
        internal static string ParameterValueErrorMsg(object parameterName) { return Format("The value of parameter '{0}' is not valid.", parameterName); }
        /// <summary>
        /// The parse error opens the sentence: ("Unexpected token", "=Sum(", "table") gives
        /// "Unexpected token in expression '=Sum(' of the table."
        /// </summary>
        internal static string ParseExpressionErrorMsg(object parseError, object expression, object itemType) { return Format("{0} in expression '{1}' of the {2}.", parseError, expression, itemType); }
        internal static string PostProcessingExpressionLocationErrorMsg(object expression, object itemType, object locationItem) { return Format("Expression '{0}' of the {1} can only be used in {2}.", expression, itemType, locationItem); }
        internal static string ReportItemProcessorErrorMsg(object itemId) { return Format("An error occurred while processing item '{0}'.", itemId); }
        internal static string ReportNotFoundErrorUriMsg(object reportUri) { return Format("The report definition '{0}' was not found.", reportUri); }
        /// <summary>
        /// The thickness texts name only the property, not which of its sides failed.
        /// </summary>
        internal static string ThicknessIsNanErrorMsg(object property) { return Format("A side of {0} is not a number.", property); }
        internal static string ThicknessIsNegativeErrorMsg(object property) { return Format("A side of {0} is negative.", property); }
        internal static string TimeoutDownloadingReportErrorMsg(object reportUri) { return Format("Downloading the report '{0}' timed out.", reportUri); }

        /// <summary>
        /// Each argument is typed object, not object[], so a call passes it as a single element. A
        /// null argument therefore shows as empty text: DataSourceNotFoundErrorMsg(null) gives
        /// "Data source '' was not found." string.Format throws if a placeholder index exceeds the
        /// argument count, so any new string must only use indexes below the number of parameters
        /// its method passes.
        /// </summary>
        private static string Format(string format, params object[] args)
        {
            // The culture is read at the moment of the call, so the same message can format
            // numbers and dates differently on threads with different cultures.
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
