/*
 * Holds the engine's exception message texts. Fixed texts are constants. Texts with placeholders
 * are methods that fill their arguments in through one private helper, which formats under the
 * current culture.
 */
namespace Infragistics.Reports.Engine
{
    using System.Globalization;

    /// <summary>
    /// The message texts of the engine's exceptions.
    /// </summary>
    internal static class SR
    {
        /// <summary>
        /// These constants are compiled into their callers, so their text never changes with the
        /// current culture.
        /// </summary>
        internal const string ChartProcessingErrorMsg = "An error occurred while processing a chart.";
        internal const string DataSourceNotFoundErrorMsg = "The data source was not found.";
        internal const string ErrorParsingExpressionErrorMsg = "An error occurred while parsing an expression.";
        internal const string ExporterErrorMsg = "An error occurred while exporting the report.";
        internal const string InvalidDataStoreLoaderTypeErrorMsg = "The data store loader type is not valid.";
        internal const string NoDataRegionItemsCannotRequestCursorErrorMsg = "A data cursor can only be requested for a data region.";
        internal const string NotEnoughSpaceForContentErrorMsg = "The page margins leave no space for the report content.";
        internal const string ReportDataManagerErrorMsg = "The report data manager could not be created.";
        internal const string ScenarioNotImplementedErrorMsg = "The report can only be exported once its processing has ended.";

        /// <summary>
        /// Both arguments are typed as object, so any version type can be passed. For example, 3
        /// and 4 give "The report definition version 3 can't be loaded by the engine version 4."
        /// </summary>
        internal static string ReportDefinitionLoadErrorMsg(object version, object currentVersion) { return Format("The report definition version {0} can't be loaded by the engine version {1}.", version, currentVersion); }
        internal static string RuntimeDataSourceContractMissmatchErrorMsg(object contract) { return Format("A runtime data source provider does not fulfil the contract {0}.", contract); }
        internal static string UnknownDataSourceTypeErrorMsg(object dataSourceName, object typeName) { return Format("Data source '{0}' is of the unknown type {1}.", dataSourceName, typeName); }

        private static string Format(string format, params object[] args)
        {
            // Each caller passes exactly as many arguments as its text has placeholders. An
            // argument missing for a placeholder would make string.Format throw a FormatException.
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
