// Stand-in for the report server that the viewer's server mode calls: hosts ReportProcessorService on localhost.
namespace ReportServer
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Xml;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;

    /// <summary>
    /// Serves the reports published to it at http://localhost:&lt;port&gt;/ReportProcessorService (the address the viewer's
    /// ServiceEndpointUri names), the port being the host's setting. A report is named by the address of its definition.
    /// </summary>
    public sealed class ReportServerHost : IDisposable
    {
        private readonly ReportProcessorService _service = new ReportProcessorService();
        private readonly ServiceHost _host;

        public ReportServerHost(int port)
        {
            this.ServiceUri = new Uri("http://localhost:" + port + "/ReportProcessorService");
            this._host = new ServiceHost(this._service, this.ServiceUri);

            // Pages are far larger than the binding's default message size.
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, ReaderQuotas = XmlDictionaryReaderQuotas.Max };
            this._host.AddServiceEndpoint(typeof(IReportProcessorService), binding, string.Empty);
            this._host.Open();
        }

        public Uri ServiceUri { get; private set; }

        /// <summary>
        /// Serves the definition, processed over the data sources given, under the definition's address.
        /// </summary>
        public void Publish(Uri definitionUri, Report definition, IEnumerable<IExternalDataSource> dataSources)
        {
            this._service.Publish(definitionUri, definition, dataSources);
        }

        public void Dispose()
        {
            this._host.Close();
        }
    }
}
