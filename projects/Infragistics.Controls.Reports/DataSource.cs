namespace Infragistics.Controls.Reports
{
    using System.Collections;
    using System.ComponentModel;
    using Infragistics.Reports.Client;

    /// <summary>
    /// The data that the viewer hands to one of the report's data sources, named by TargetDataSource.
    /// </summary>
    public class DataSource : IExternalDataSource, INotifyPropertyChanged
    {
        private IEnumerable _itemsSource;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name of the report data source that takes these items.
        /// </summary>
        public string TargetDataSource { get; set; }

        public IEnumerable ItemsSource
        {
            get { return this._itemsSource; }
            set
            {
                this._itemsSource = value;
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("ItemsSource"));
                }
            }
        }

        string IExternalDataSource.DataSourceName
        {
            get { return this.TargetDataSource; }
        }

        IEnumerable IExternalDataSource.Data
        {
            get { return this.ItemsSource; }
        }
    }
}
