/*
 * Renders a customer report from generated sample data when a button is clicked. A list of 500
 * named customers is built, wrapped in a report data source, and combined with a report definition
 * embedded as a component resource. The settings are then handed to the viewer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using System.Windows.Navigation;
using Infragistics.Controls.Reports;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public class CustomersSource
    {
        public List<Customer> Customers { get; set; }

        public CustomersSource()
        {
            Customers = new List<Customer>();
            Build();
        }

        /// <summary>
        /// Each call appends 500 more customers named "Customer 0" to "Customer 499". The
        /// constructor calls it once, so a new source holds exactly 500.
        /// </summary>
        public void Build()
        {
            for (var i = 0; i < 500; i++) Customers.Add(new Customer {Name = "Customer " + i.ToString()});
        }

        public class Customer
        {
            public string Name { get; set; }
        }
    }

    public partial class ReportViewer : Page
    {
        public ReportViewer()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var Resources = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames();

            var RenderSettings = new ClientRenderSettings();
            var Source = new DataSource();
            // The target name must match the data source name used in the report definition for
            // the customer list to be bound.
            Source.TargetDataSource = "Customers";
            var Customers = new CustomersSource();
            Source.ItemsSource = Customers.Customers;
            RenderSettings.DataSources.Add(Source);

            // The relative component URI loads the definition file packaged in the
            // CALTADEX.Storage.Client assembly.
            RenderSettings.DefinitionUri=new Uri("/CALTADEX.Storage.Client;component/Reports/Customers.igr", UriKind.Relative);

            // The viewer's settings are cleared before the new ones are assigned, so each click
            // replaces any earlier render configuration.
            Viewer.RenderSettings = null;
            Viewer.RenderSettings = RenderSettings;
        }
    }
}
