namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Builds the report instance (the processed sections) from the report definition and its data.
    /// </summary>
    internal interface IReportInstanceModelBuilder : IEngineService
    {
        void BuildReport();

        event EventHandler<PageAvailableEventArgs> PageCreatedHandler;
    }
}
