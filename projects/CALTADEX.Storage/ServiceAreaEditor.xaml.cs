/*
 * Edits a service area's outline on a map. LoadData copies the stored points into an editable
 * polygon. Saving copies the polygon's points back into the area, and accepting or cancelling
 * reloads the map from the stored points. The save handler reads the MP field when it runs, so it
 * uses the polygon built by the latest LoadData.
 */
using System.Windows;
using CALTADEX.Data;
using CALTADEX.GUI;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
    public partial class ServiceAreaEditor
    {
        MapPolygon MP;

        public ServiceAreaRef Ref
        {
            get
            {
                return (ServiceAreaRef)DataContext;
            }
        }

        public ServiceAreaEditor()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(ServiceAreaEditor_Loaded);
        }

        void ServiceAreaEditor_Loaded(object sender, RoutedEventArgs e)
        {
            SavePage.Set(this, delegate()
            {
                Ref.Area.Points.Clear();
                foreach (GeoPoint P in MP.Points)
                        Ref.Area.Points.Add(P);
            });
            AcceptPage.Set(this, delegate() 
            { 
                Ref.NotifyPropertyChanged("AssignVehiclesVisibility");
                Ref.NotifyPropertyChanged("AddChildVisibility");
                LoadData(); 
            });
            CancelPage.Set(this, delegate() { LoadData(); });
            LoadData();
        }

        void LoadData()
        {
            // Clearing the DataContext and then restoring it makes the bindings read the area
            // again after an accept or cancel.
            object D = DataContext;
            DataContext = null;
            DataContext = D;

            Map.DeleteAllObjects();

            MP = new MapPolygon();
            MP.IsEditable = true;
            foreach (GeoPoint P in Ref.Area.Points)
            {
                MP.Points.Add(P);
            }
            Map.AddObject(MP);
            MP.Refresh();

            MP.OnChanged += delegate()
            {
                Ref.IsChanged = true;
            };

        }

     }
}
