/*
 * Contract for giving a report item the data loaded for each of its requirements, keyed by a
 * string for each requirement.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections;
    using System.Collections.Generic;
    using Infragistics.Reports.Instance;

    internal interface IDataStoreLoader
    {
        void LoadDataRequirements(ReportItem reportItem, IDictionary<string, IEnumerable> dataPerRequirement);
    }
}
