/*
 * Shows a fixed list of five sample requests in RequestsGrid. The constructor fills the collection
 * before InitializeComponent, and the Loaded handler then binds it to the grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using SilverlightApplication1.Model;

namespace SilverlightApplication1.Views
{
    public partial class Page1 : UserControl
    {
        public ObservableCollection<Request> Requests { get; set; }

        public Page1()
        {
            // Flows 1 and 2 repeat with different statuses, and the last two entries are
            // identical: Flow 2 on hold.
            Requests = new ObservableCollection<Request>();
            Request item = new Request() { Flow = "Flow 1", RequestStatus = GPS.Status.OnHold };
            Requests.Add(item);

            item = new Request() { Flow = "Flow 2", RequestStatus = GPS.Status.InProgress };
            Requests.Add(item);
            item = new Request() { Flow = "Flow 1", RequestStatus = GPS.Status.AwaitingApproval };
            Requests.Add(item);
            item = new Request() { Flow = "Flow 2", RequestStatus = GPS.Status.OnHold };
            Requests.Add(item);

            item = new Request() { Flow = "Flow 2", RequestStatus = GPS.Status.OnHold };
            Requests.Add(item);

            InitializeComponent();

            this.Loaded += Page1_Loaded;
        }

        private void Page1_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again whenever MainPage re-adds this cached view, so the same
            // collection is assigned each time.
            RequestsGrid.ItemsSource = Requests;
        }
    }
}
