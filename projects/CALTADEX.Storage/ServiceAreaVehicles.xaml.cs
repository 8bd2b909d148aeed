/*
 * Lets the user tick which of the client's vehicles a service area is assigned to, and saves only
 * the ticks that changed. Loading runs in two steps. First every vehicle is fetched, sorted by
 * name. Then the area's existing assignments are fetched and the matching rows are marked, and the
 * list is bound only after both steps succeed. Each Record keeps its loaded state in
 * OriginalChecked, and every toggle makes the page compare all rows to show or hide the save menu.
 * The page closes after save, cancel, Escape or any load error.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Назначение территории обслуживания на борта клиента
    /// </summary>
    public partial class ServiceAreaVehicles : Page
    {
        /// <summary>
        /// Area whose assignments are queried by LoadSAV and copied into new assignments when
        /// saving.
        /// </summary>
        public ServiceAreaRef Area;
        public Page ExceptionsPanel;
        List<Record> Records = new List<Record>();
        
        /// <summary>
        /// Запись списка бортов для назначения
        /// </summary>
        public class Record
        {
            public VehicleRef VehicleRef;
            /// <summary>
            /// Assignment loaded from the server for this vehicle, or null if none matched; the
            /// save handler creates one when needed.
            /// </summary>
            public ServiceAreaToVehicle SAV = null;
            public bool OriginalChecked = false;
            /// <summary>
            /// Written directly by LoadSAV so that restoring the loaded state does not call
            /// UpdateSaveChanges during loading.
            /// </summary>
            public bool _Checked = false;
            private string _Vehicle;
            public string Vehicle { get { return _Vehicle; } set { _Vehicle = value; } }
            /// <summary>
            /// The setter reports every toggle to Parent, so Parent must be assigned before Checked
            /// is set, as the initializer in LoadData does.
            /// </summary>
            public bool Checked { get { return _Checked; } set { _Checked = value; Parent.UpdateSaveChanges(); } }
            public ServiceAreaVehicles Parent = null;
        };

        public ServiceAreaVehicles()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(ServiceAreaVehicles_Loaded);
            KeyDown += new KeyEventHandler(ServiceAreaVehicles_KeyDown);
        }

        void ServiceAreaVehicles_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// Example: a row loaded as assigned (OriginalChecked true) that is then unticked makes the
        /// menu visible; ticking it again, with no other row changed, collapses the menu.
        /// </summary>
        public void UpdateSaveChanges()
        {
            bool ItemsChanged = false;
            foreach (Record r in Records)
                if (r.Checked != r.OriginalChecked)
                {
                    ItemsChanged = true;
                    break;
                }

            SaveChangesMenu.Visibility = ItemsChanged ? Visibility.Visible : Visibility.Collapsed;
        }

        void ServiceAreaVehicles_Loaded(object sender, RoutedEventArgs e)
        {
            LoadData();
        }

        void LoadData()
        {
            RecordsBox.Waiting = true;
            // Vehicles are fetched first because LoadSAV can only mark rows that already exist.
            new GetEntitiesRequest()
            {
                APIKey = StorageCache.Current.APIKey,
                Kind = new VehicleRef(),
                Limit = 0, //без ограничений
                ExceptionsPanel = ExceptionsPanel,
                Sorting = { Fields = { new SortingField() { FieldName = "Name", Direction = SortingField.SortingDirection.Ascending } } }
            }.Send((VehResp, VehEx) =>
            {
                // The callback runs off the UI thread, so all list and control updates go through
                // the Dispatcher.
                Dispatcher.BeginInvoke(() =>
                    {
                        if (VehEx != null)
                            Desktop.ShowException(ExceptionsPanel, VehEx, () => { RecordsBox.Waiting = false; Close(); });
                        else
                        {
                            Records.Clear();
                            foreach (GetEntitiesResponse.EntityData ed in VehResp.Records)
                            {
                                // Every vehicle starts unassigned; LoadSAV overwrites this for
                                // vehicles that have an assignment to this area.
                                Record rec = new Record() { Parent = this, VehicleRef = (VehicleRef)ed.Entity, Vehicle = ed.Name, Checked = false };
                                Records.Add(rec);
                            }

                            LoadSAV();
                        }
                    });
            }
            );
        }

        void LoadSAV()
        {
            new GetServiceAreaVehicles()
            {
                APIKey = StorageCache.Current.APIKey,
                Area = this.Area,
                ExceptionsPanel = ExceptionsPanel
            }.Send((RecResp, RecEx) =>
                {
                    Dispatcher.BeginInvoke(() =>
                        {
                            if (RecEx != null)
                                Desktop.ShowException(ExceptionsPanel, RecEx, () => { RecordsBox.Waiting = false; Close(); });
                            else
                            {
                                foreach (ServiceAreaToVehicle savRes in RecResp.Records)
                                {
                                    foreach (Record rec in Records)
                                    {
                                        // Matched by vehicle Id; an assignment whose vehicle is
                                        // not in the list is ignored.
                                        if (rec.VehicleRef.Id == savRes.Vehicle.Id)
                                        {
                                            rec._Checked = savRes.Assigned;
                                            rec.OriginalChecked = rec.Checked;
                                            rec.SAV = savRes;
                                            break;
                                        }
                                    }
                                }

                                // Bound only after the assignments are applied, so the provisional
                                // unticked state is never shown.
                                RecordsList.ItemsSource = Records;

                                RecordsBox.Waiting = false;
                            }
                        });
                });
        }

        void Close()
        {
            AcceptPage.Do(this);
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Функция запускается при навигации по страницам
        }


        private void SaveButton_Click_1(object sender, EventArgs e)
        {
            RecordsBox.Waiting = true;
            // Disabled so that repeated clicks cannot send the changes again while the save runs.
            SaveButton.IsEnabled = false;

            //Составим массив объектов для отправки
            List<DataObj> o = new List<DataObj>();
            foreach (Record rec in Records)
            {
                if (rec.Checked != rec.OriginalChecked) //Это только то, что мы сами решили изменить
                {
                    // A vehicle with no loaded assignment gets a new one with a fresh Id, pointing
                    // at this area and vehicle.
                    if (rec.SAV == null)
                    {
                        rec.SAV = new ServiceAreaToVehicle() { Id = Guid.NewGuid() };
                        rec.SAV.Area.CopyFrom(Area);
                        rec.SAV.Vehicle.CopyFrom(rec.VehicleRef);
                    }

                    // New and existing assignments both carry the current flag, so unticking sends
                    // Assigned false.
                    rec.SAV.Assigned = rec.Checked;
                    o.Add(rec.SAV);
                }
            }

            StorageCache.Current.Save(o, 
                (Ex) => 
                { 
                    Dispatcher.BeginInvoke(() => 
                    { 
                        // The page closes whether or not the save failed, after any error has been
                        // shown.
                        if (Ex != null)
                            Desktop.ShowException(ExceptionsPanel, Ex, () => { Close(); });
                        else
                            Close();
                    }); 
                }, 
                ExceptionsPanel);
        }

        private void CancelButton_Click_1(object sender, EventArgs e)
        {
            Close();
        }
    }
}
