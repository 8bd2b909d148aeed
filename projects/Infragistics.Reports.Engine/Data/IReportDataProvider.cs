/*
 * Contract for running a data query, either for every record or for a limited count, and for
 * exposing the query's parameter names and item type information.
 */
namespace Infragistics.Reports.Engine.Data
{
    using System.Collections;
    using System.Collections.Generic;

    using Infragistics.Reports;

    internal interface IReportDataProvider
    {
        IEnumerable Execute();

        IEnumerable Execute(long recordsToFetch);

        IEnumerable<string> ParameterNamesInQuery { get; }

        DataItemTypeInfo ItemInfo { get; }
    }
}
