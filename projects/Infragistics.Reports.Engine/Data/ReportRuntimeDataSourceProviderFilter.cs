/*
 * Decides whether a runtime data source provider applies to a report by testing the provider's
 * ReportSearchPattern regular expression against the report name. Null capabilities never match.
 */
#region Usings

using System.Text.RegularExpressions;
using Infragistics.Reports;

#endregion // Usings

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Runtime services filter implementation for filtering IReportDataSourceProviders
    /// </summary>
    internal class ReportRuntimeDataSourceProviderFilter : IRuntimeServicesFilter<IReportDataSourceProviderCapabilities>
    {
        private readonly Report _report;

        public ReportRuntimeDataSourceProviderFilter(Report report)
        {
            DataContract.NotNull(report, "report");
            this._report = report;
        }

        /// <inheritDoc />
        public bool IsMatch(IReportDataSourceProviderCapabilities providerCapabilities)
        {
            if (providerCapabilities == null)
            {
                return false;
            }

            // The match can occur anywhere in the name unless the pattern is anchored, so "Sales"
            // matches "MonthlySales".
            var regex = new Regex(providerCapabilities.ReportSearchPattern);
            return regex.IsMatch(this._report.Name);
        }
    }
}
