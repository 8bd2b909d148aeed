/*
 * Exposes the loaded report document, its definition, assembly and name, the data sources and
 * lookup by name, the report header, footer and body, and the page header and footer. It also
 * holds page settings, the only settable member, along with margins and width and height figures.
 * SaveInStorage persists the model.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using System.Reflection;
    using Infragistics.Models.Data;

    /// <summary>
    /// The report definition of the session, with its sections, data sources, page settings and sizes in pixels.
    /// </summary>
    internal interface IReportModelManager : IEngineService
    {
        DataDocument ReportDocument { get; }

        Report ReportDefinition { get; }

        Assembly ReportAssembly { get; }

        string ReportName { get; }

        string ReportDataSourceName { get; }

        IEnumerable<DataSource> ReportDataSources { get; }

        /// <summary>
        /// Looks up one of the report's data sources by its name.
        /// </summary>
        DataSource GetDataSourceByName(string dataSourceName);

        ReportSection ReportHeader { get; }

        ReportSection ReportFooter { get; }

        ReportSection ReportBody { get; }

        PageSection PageHeader { get; }

        PageSection PageFooter { get; }

        PageSettings PageSettings { get; set; }

        Margin Margins { get; }

        double TopMargin { get; }

        double BottomMargin { get; }

        double LeftMargin { get; }

        double RightMargin { get; }

        double ReportWidth { get; }

        double ReportHeight { get; }

        double ContentWidth { get; }

        double ContentHeight { get; }

        void SaveInStorage();
    }
}
