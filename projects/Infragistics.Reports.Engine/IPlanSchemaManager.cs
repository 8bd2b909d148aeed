namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;

    /// <summary>
    /// The data processing schemes that the planner built for the report's data regions.
    /// </summary>
    internal interface IPlanSchemaManager : IEngineService
    {
        IEnumerable<IDataProcessingScheme> GetAllSchemas();

        IDataProcessingScheme GetSchema(ReportItem item);
    }
}
