/*
 * Declares an internal factory that builds an IReportProcessor for a report source, either
 * remotely against a server Uri or locally from an assembly and external data sources.
 */
using System;
using System.Collections.Generic;
using Infragistics.Reports.Client;
using System.Reflection;
using Infragistics.Reports.Engine;

namespace Infragistics.Controls.Reports
{
    internal interface IRenderingEngineFactory
    {
        IReportProcessor CreateRemoteEngine(ReportSource reportSource, Uri reportServerUri);
        IReportProcessor CreateLocalEngine(ReportSource reportSource, Assembly reportAssembly, IEnumerable<IExternalDataSource> externalDataSources);
    }
}
