namespace Infragistics.Controls.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;
    using Infragistics.Reports.Engine;

    /// <summary>
    /// Creates the report engines of the viewer and its exporters. The local engine is the report engine's ReportProcessor
    /// over the definition and data given; the remote one is a client of the report server at the address given.
    /// </summary>
    internal sealed class RenderingEngineFactory : IRenderingEngineFactory
    {
        public IReportProcessor CreateRemoteEngine(ReportSource reportSource, Uri reportServerUri)
        {
            return new RemoteReportProcessor(reportSource, reportServerUri);
        }

        public IReportProcessor CreateLocalEngine(ReportSource reportSource, Assembly reportAssembly, IEnumerable<IExternalDataSource> externalDataSources)
        {
            var source = reportSource as LocalReportSource;
            var configuration = new ServiceModelConfiguration
            {
                SessionId = Guid.NewGuid().ToString(),
                ReportSource = reportSource,
                ReportDefinition = source != null ? source.ReportDefinition : null,
                ReportAssembly = reportAssembly,
                ExternalDataSources = externalDataSources ?? new IExternalDataSource[0],
            };
            return new ReportProcessor(ServiceModelBuilder.Setup(configuration));
        }

        /// <summary>
        /// What was read of each definition stream: every new engine (a refresh, new parameter values, new page settings)
        /// loads the definition again, and the loader closes the stream it reads.
        /// </summary>
        private static readonly ConditionalWeakTable<System.IO.Stream, byte[]> ReadDefinitions = new ConditionalWeakTable<System.IO.Stream, byte[]>();

        /// <summary>
        /// Loads the report definition from the stream when given (from what was read of it before), else from the address.
        /// </summary>
        internal static Report LoadDefinition(Uri definitionUri, System.IO.Stream definitionStream)
        {
            var loader = definitionStream != null ? new ReportLoader(ReadDefinitions.GetValue(definitionStream, Read)) : new ReportLoader(definitionUri);
            try
            {
                return loader.LoadReport();
            }
            finally
            {
                loader.Dispose();
            }
        }

        private static byte[] Read(System.IO.Stream stream)
        {
            var read = new System.IO.MemoryStream();
            stream.Position = 0;
            stream.CopyTo(read);
            return read.ToArray();
        }
    }

    /// <summary>
    /// A report that is processed in this process: its loaded definition.
    /// </summary>
    internal sealed class LocalReportSource : ReportSource
    {
        public LocalReportSource(Report reportDefinition)
        {
            this.ReportDefinition = reportDefinition;
        }

        public Report ReportDefinition { get; private set; }
    }
}
