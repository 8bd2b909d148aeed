namespace Infragistics.Controls.Reports
{
    using System;

    /// <summary>
    /// Settings that have a report server process the report (through the IReportProcessorService endpoint).
    /// </summary>
    public class ServerRenderSettings : ViewerRenderSettings
    {
        private Uri _serviceEndpointUri;

        public Uri ServiceEndpointUri
        {
            get { return this._serviceEndpointUri; }
            set
            {
                this._serviceEndpointUri = value;
                this.OnPropertyChanged("ServiceEndpointUri");
            }
        }

        internal override bool IsRequiredConfigurationSet()
        {
            return this.DefinitionUri != null && this.ServiceEndpointUri != null;
        }
    }
}
