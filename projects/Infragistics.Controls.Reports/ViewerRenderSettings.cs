namespace Infragistics.Controls.Reports
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Where the viewer takes its report from: processed in this process (ClientRenderSettings) or on a report server
    /// (ServerRenderSettings).
    /// </summary>
    public abstract class ViewerRenderSettings : INotifyPropertyChanged
    {
        private Uri _definitionUri;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when the data the report needs has become available.
        /// </summary>
        public event EventHandler DataReady;

        /// <summary>
        /// The address of the report definition (.igr).
        /// </summary>
        public Uri DefinitionUri
        {
            get { return this._definitionUri; }
            set
            {
                this._definitionUri = value;
                this.OnPropertyChanged("DefinitionUri");
            }
        }

        /// <summary>
        /// Whether the settings say enough to load a report.
        /// </summary>
        internal virtual bool IsRequiredConfigurationSet()
        {
            return this.DefinitionUri != null;
        }

        /// <summary>
        /// Whether the data the report needs is there.
        /// </summary>
        internal virtual bool IsRequiredDataSource()
        {
            return true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnDataReady()
        {
            var handler = this.DataReady;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
