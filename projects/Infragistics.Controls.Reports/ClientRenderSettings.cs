namespace Infragistics.Controls.Reports
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Settings that have the viewer process the report in this process, over the data sources given here.
    /// </summary>
    public class ClientRenderSettings : ViewerRenderSettings
    {
        private Stream _definitionStream;

        public ClientRenderSettings()
        {
            this.DataSources = new ObservableCollection<DataSource>();
            this.DataSources.CollectionChanged += this.DataSourcesCollectionChanged;
        }

        /// <summary>
        /// The report definition, when it is not loaded from DefinitionUri.
        /// </summary>
        public Stream DefinitionStream
        {
            get { return this._definitionStream; }
            set
            {
                this._definitionStream = value;
                this.OnPropertyChanged("DefinitionStream");
            }
        }

        /// <summary>
        /// The data of the report's data sources, matched to them by name.
        /// </summary>
        public ObservableCollection<DataSource> DataSources { get; private set; }

        internal override bool IsRequiredConfigurationSet()
        {
            return this.DefinitionUri != null || this.DefinitionStream != null;
        }

        internal override bool IsRequiredDataSource()
        {
            return this.DataSources.All(source => source.ItemsSource != null);
        }

        private void DataSourcesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (DataSource source in e.NewItems)
                {
                    source.PropertyChanged += this.DataSourcePropertyChanged;
                }
            }

            this.OnPropertyChanged("DataSources");
        }

        private void DataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.IsRequiredDataSource())
            {
                this.OnDataReady();
            }
        }
    }
}
