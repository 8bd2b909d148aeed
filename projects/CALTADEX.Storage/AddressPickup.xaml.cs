/*
 * Lets the user search for an address by free text, pick one from a grid, or pin a location by
 * hand on a map, and reports the outcome through OnSelectionComplete. UpdateAddresses sends a
 * geocoder request and fills the grid on the UI thread when the reply arrives. ShowOnMap redraws
 * the map from two sources: the location held in AddressLink and the location of the grid's active
 * row. It runs on load, when the active row changes, and when manual mode or a manual location
 * changes. AddressLink's AddressInfo is edited in place, so the owner sees map edits without
 * copying anything back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CALTADEX.Data;
using CALTADEX.Maps;
using CALTADEX.GUI;
using CALTADEX.Geocoder;
using Infragistics.Controls.Grids;

namespace CALTADEX.Storage
{
    public partial class AddressPickup : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Properties
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for bindings under LayoutRoot; with no subscribers it does
        /// nothing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region AddressPickupCompleteEvent
        /// <summary>
        /// Handlers receive one of three shapes: a chosen address with a null point, a delivery
        /// point with a null address, or two nulls when the user cancels with Escape or the Cancel
        /// button.
        /// </summary>
        public delegate void AddressPickupCompleteEventHandler(CALTADEX.Data.AddressInfo Address, CALTADEX.Data.DeliveryPointRef Point);

        public event AddressPickupCompleteEventHandler OnSelectionComplete;
        #endregion
        #region AddressPickupEvents
        public delegate void AddressPickupKeyDownEventHandler(System.Windows.Input.Key Key);

        /// <summary>
        /// Raised only for Up pressed on the grid's first row, so the host can take focus back from
        /// the list.
        /// </summary>
        public event AddressPickupKeyDownEventHandler OnKeyPressed;
        #endregion
        #region Property PointsVisibility
        Visibility _PointsVisibility;
        /// <summary>
        /// The setter raises no change notice. The Loaded handler raises one for this property, so
        /// a value set before the control loads still reaches the bindings.
        /// </summary>
        public Visibility PointsVisibility
        {
            get
            {
                return _PointsVisibility;
            }
            set
            {
                _PointsVisibility = value;
            }

        }
        #endregion
        #region Function AddNewPointMessage
        public string AddNewPointMessage
        {
            get
            {
                return "";
            }
        }
        #endregion
        #region Property AddressLink
        /// <summary>
        /// The address being edited. When it is null, the map double-click and the manual-location
        /// box do nothing, and no marker is drawn for it.
        /// </summary>
        public AddressLink AddressLink;
        #endregion
        #region EmptyAddressList
        /// <summary>
        /// Shared empty source, shown on load and for a blank query, so the grid shows no rows
        /// without sending a request.
        /// </summary>
        List<AddressInfo> EmptyAddressList = new List<AddressInfo>();
        #endregion

        public AddressPickup()
        {
            InitializeComponent();

            // Bindings declared under LayoutRoot resolve against this control's own properties.
            this.LayoutRoot.DataContext = this;

            Loaded += new RoutedEventHandler(AddressPickup_Loaded);

            // A double-click moves the linked location only in manual mode; a geocoded location is
            // left alone.
            Map.OnLocationDblClick += new Action<MapControl, GeoPoint>((Sender, Args) =>
            {
                if (AddressLink == null) return;
                if (!AddressLink.AddressInfo.LocSetManually) return;

                AddressLink.AddressInfo.Location.CopyFrom(Args);
                ShowOnMap();
            });

            // Escape anywhere inside the layout cancels the pickup, reporting no address and no
            // point.
            LayoutRoot.KeyDown += new KeyEventHandler((Object Sender, KeyEventArgs Args) => 
            {
                if (Args.Key == Key.Escape)
                {
                    OnSelectionComplete(null, null);
                }
            });
        }

        /// <summary>
        /// Counter counts the markers placed. With none, the map falls back to
        /// MapControl.DefaultGeoFrame; otherwise it zooms to fit them. For example, a manual
        /// location with no active row gives one editable marker, so Counter is 1 and
        /// SetOptimalZoom is used.
        /// </summary>
        private void ShowOnMap()
        {
            // The search box is shown again on each redraw and is collapsed only in manual mode,
            // while the location is being placed by hand.
            AddressBox.Visibility = Visibility.Visible;

            Map.DeleteAllObjects();
            int Counter = 0;

            if (AddressLink != null)
            {
                if (!AddressLink.AddressInfo.Location.IsEmpty)
                {
                    if (AddressLink.AddressInfo.LocSetManually)
                    {
                        AddressBox.Visibility = Visibility.Collapsed;

                        var Marker = new EditLocationMarker();
                        Marker.Coordinates.CopyFrom(AddressLink.AddressInfo.Location);
                        Marker.Editable = true;

                        // Dragging writes straight into the linked AddressInfo without a redraw,
                        // so the marker and the stored location stay the same point.
                        Marker.OnChangeLocation += new Action<EditLocationMarker, GeoPoint>((M, NewLocation) =>
                        {
                            AddressLink.AddressInfo.Location.CopyFrom(NewLocation);
                        });

                        Map.AddObject(Marker);
                        Counter++;
                    }
                    else
                    {
                        // A geocoded location is drawn with the same marker type but left
                        // non-editable.
                        var Marker = new EditLocationMarker();
                        Marker.Coordinates.CopyFrom(AddressLink.AddressInfo.Location);
                        Map.AddObject(Marker);
                        Counter++;
                    }
                }
            }

            // The active row's address is drawn as a plain LocationMarker next to the linked one,
            // so both can be seen before choosing.
            AddressInfo FocusedAddress = null;
            if (AddressGrid.ActiveCell != null)
            {
                FocusedAddress = AddressGrid.ActiveCell.Row.Data as AddressInfo;
            }

            if (FocusedAddress != null)
            {
                if (!FocusedAddress.Location.IsEmpty)
                {
                    var Marker = new LocationMarker();
                    Marker.Coordinates.CopyFrom(FocusedAddress.Location);
                    Map.AddObject(Marker);
                    Counter++;
                }
            }

            if (Counter == 0)
            {
                Map.SetOptimalZoomByFrame(MapControl.DefaultGeoFrame);
            }
            else
            {
                Map.SetOptimalZoom();
            }
        }

        #region Event Handlers
        /// <summary>
        /// A point chosen in the points list is reported as the second argument, with no address.
        /// </summary>
        private void PointsPickup_OnSelectionComplete(GuidDataRef Ref)
        {
            if (OnSelectionComplete != null)
                OnSelectionComplete(null, (DeliveryPointRef)Ref);
        }
        #endregion

        private void AddressPickup_Loaded(object sender, RoutedEventArgs e)
        {
            // Resets the grid, pushes PointsVisibility to its bindings, draws the map, and then
            // syncs the manual-location box with the linked address.
            AddressGrid.ItemsSource = EmptyAddressList;
            NotifyPropertyChanged("PointsVisibility");
            ShowOnMap();

            if (AddressLink != null)
            {
                LocSetManuallyBox.IsChecked = AddressLink.AddressInfo.LocSetManually;
            }
        }

        public void UpdateAddresses(string Query)
        {
            // A blank or whitespace query clears the grid at once and sends no request.
            if (string.IsNullOrWhiteSpace(Query))
            {
                AddressGrid.ItemsSource = EmptyAddressList;
                return;
            }

            FindAddressRequest rq = new FindAddressRequest();

            rq.AddressToFind.Raw = Query;
                // Waiting stays on until the reply callback clears it, whether or not a result
                // came back.
                this.AddressBox.Waiting = true;

            rq.Send((FindAddressResponse Response, Exception Exception) =>
            {
                // The reply may arrive off the UI thread, so the grid and box updates are
                // marshalled through the Dispatcher.
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.AddressBox.Waiting = false;

                        // A null response clears the grid; the Exception argument is not read.
                        if (Response == null)
                        {
                            AddressGrid.ItemsSource = null;
                            return;
                        }
                        AddressGrid.ItemsSource = Response.Result;
                    }));
            });
        }

        public void UpdatePoints(string Query)
        {
        }

        /// <summary>
        /// Points are refreshed before addresses for the same query.
        /// </summary>
        public void Update(string Query)
        {
            UpdatePoints(Query);
            UpdateAddresses(Query);
        }

        /// <summary>
        /// Focus moves to the grid only when it has rows; otherwise it stays where it is.
        /// </summary>
        public void SetFocus()
        {
            if (AddressGrid.Rows.Count > 0)
            {
                AddressGrid.Focus();
                return;
            };
        }

        private void AddressGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            AddressInfo Ai = e.Cell.Row.Data as AddressInfo;
            if (OnSelectionComplete != null)
                OnSelectionComplete(Ai, null);
        }

        private void AddressGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Up on the first row is marked handled and passed to OnKeyPressed so the host can
                // take focus. With no subscriber, the grid handles the key itself.
                case Key.Up:
                    if (AddressGrid.ActiveCell != null)
                    {
                        if (AddressGrid.ActiveCell.Row.Index == 0)
                        {
                            if (OnKeyPressed != null)
                            {
                                e.Handled = true;
                                OnKeyPressed(e.Key);
                            }
                        }
                    }
                    break;

                case Key.Down:
                    if (AddressGrid.ActiveCell != null)
                    {
                        if (AddressGrid.ActiveCell.Row.Index == AddressGrid.Rows.Count - 1)
                        {
                        }
                    }
                    break;

                // Enter completes with the active row's data, or with null when that row does not
                // hold an AddressInfo.
                case Key.Enter:
                    if (OnSelectionComplete != null && AddressGrid.ActiveCell != null)
                        OnSelectionComplete(AddressGrid.ActiveCell.Row.Data as AddressInfo, null);
                    break;

                case Key.Right:
                    break;

            }
        }

        private void AddNew_KeyDown(object sender, KeyEventArgs e)
        {
        }

        public CALTADEX.Data.CustomerRef Customer
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        private void AddNewButton_Click(object sender, EventArgs e)
        {
            // Builds a copy of the active row's address, falling back to the linked address when
            // the row gives an empty one.
            var ai = new AddressInfo();
            
            if (AddressGrid.ActiveCell != null)
            {
                if (AddressGrid.ActiveCell.Row.Data is AddressInfo)
                {
                    ai.CopyFrom(AddressGrid.ActiveCell.Row.Data as AddressInfo);
                }
            }

            if (ai.IsEmpty)
            {
                ai.CopyFrom(AddressLink.AddressInfo);
            }
        }

        private void AddressGrid_ActiveCellChanged(object sender, EventArgs e)
        {
            // Nothing is redrawn when the grid has no active cell.
            if (AddressGrid.ActiveCell == null) return;

            ShowOnMap();
        }

        private void EditMapButton_Click(object sender, EventArgs e)
        {
            // Opens the map editor centred on the map's current view.
            var Editor = new OSMEditor();
            Editor.Location.CopyFrom(Map.GetCurrentGeoFrame().GetCenter());

            Desktop.ShowOnTop(this, Editor);
        }

        /// <summary>
        /// Entering manual mode puts the linked location at the centre of the current view. From
        /// there the user drags it or double-clicks it into place.
        /// </summary>
        private void LocSetManuallyBox_Checked(object sender, RoutedEventArgs e)
        {
            if (AddressLink != null)
            {
                AddressLink.AddressInfo.LocSetManually = true;
                AddressLink.AddressInfo.Location.CopyFrom(Map.GetCurrentGeoFrame().GetCenter());
                ShowOnMap();
            }
        }
        /// <summary>
        /// Leaving manual mode keeps the stored location but draws it as a fixed marker and brings
        /// the search box back.
        /// </summary>
        private void LocSetManuallyBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (AddressLink != null)
            {
                AddressLink.AddressInfo.LocSetManually = false;
                ShowOnMap();
            }
        }

        /// <summary>
        /// OK returns the linked address itself, including any manual location set here.
        /// </summary>
        private void OKButton_Click_1(object sender, EventArgs e)
        {
            OnSelectionComplete(AddressLink.AddressInfo, null);
        }

        private void CancelButton_Click_1(object sender, EventArgs e)
        {
            OnSelectionComplete(null, null);
        }
    }
}
