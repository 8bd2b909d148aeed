/*
 * Lists one customer's delivery points in a virtualized grid and lets the user pick one or create
 * a new one. Update stores the query, bumps a generation counter and refreshes the virtual
 * collection. The collection then asks DS_ItemDataRequested for pages of rows, which are fetched
 * from storage filtered by name and customer and sorted by name. Each page request remembers the
 * generation it started under, so responses belonging to an older query are dropped. Double-click
 * or Enter pre-caches the chosen reference and raises OnSelectionComplete. Up on the first row and
 * Down on the last row go to OnKeyPressed, so the host can move focus out of the grid.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Grids;
using Infragistics.Collections;
using Infragistics.Controls.Grids.Primitives;
using CALTADEX.Storage;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class DeliveryPointsPickup : UserControl, IRefPickup, IQueryString
    {
        public event RefPickupCompleteEventHandler OnSelectionComplete = null;
        public event RefPickupKeyDownEventHandler OnKeyPressed = null;
        public static readonly DependencyProperty CustomerProperty = DependencyProperty.Register("Customer", typeof(CustomerRef), typeof(DeliveryPointsPickup), new PropertyMetadata(new CustomerRef(), (Obj, Args) => { var Src = Obj as DeliveryPointsPickup; }));


        /// <summary>
        /// Static, so every instance of the control shares it; QueryString and every page request
        /// read it.
        /// </summary>
        static string LastQuery;

        /// <summary>
        /// Incremented on every Update so that pages requested for an earlier query are ignored.
        /// </summary>
        int QueryGeneration;

        public void Update(string Query)
        {
            // Until a default storage URL exists, nothing happens and the query is not recorded.
            if (StorageRequest.DefaultUrl == null)
                return;

            LastQuery = Query;
            QueryGeneration++;

            // The first call attaches the collection to the grid. Later calls reset
            // AnticipatedCount, because a short page may have shrunk it: a query that found 12
            // rows leaves the count at 12.
            if (ResultGrid.ItemsSource == null)
            {
                ResultGrid.ItemsSource = DS;
                DS.Refresh();
            }
            else
            {
                DS.Refresh();
                DS.AnticipatedCount = 100000;
            }

         // With no active item, the first page's response selects its first record.
         ResultGrid.ActiveItem = null;

         ResultGrid.Visibility = System.Windows.Visibility.Visible;
        }

        public bool SetFocusOnFirstResult()
        {
            if (ResultGrid.Rows.Count > 0)
            {
                ResultGrid.Focus();
                ResultGrid.ActiveItem = ResultGrid.Rows[0].Data;
                return true;
            }
            else return false;
        }

        public bool SetFocusOnLastResult()
        {
            if (ResultGrid.Rows.Count > 0)
            {
                ResultGrid.Focus();
                ResultGrid.ActiveItem = ResultGrid.Rows[ResultGrid.Rows.Count - 1].Data;
                // Deferred so the check runs after the grid has applied the new ActiveItem; only a
                // data row's cell control gets focus.
                Dispatcher.BeginInvoke(() =>
                {
                    if (ResultGrid.ActiveCell != null)
                    {
                        if (ResultGrid.ActiveCell.Row.RowType == RowType.DataRow)
                        {
                            ResultGrid.ActiveCell.Control.Focus();
                        }
                    }
                });
                return true;
            }
            else return false;
        }


        public void DoAdvancedSearch()
        {
        }

        public void AddNew()
        {
        }

        public string AddNewMessageId
        {
            get
            {
               return "DeliveryPointAddNew";
            }
        }

        public bool ShowHeaders { get; set; }

        public string QueryString
        {
            get
            {
                return LastQuery;
            }
        }

        public CustomerRef Customer
        {
            get
            {
                return (CustomerRef)GetValue(CustomerProperty);
            }
            set
            {
                SetValue(CustomerProperty, value);
            }
        }

        /// <summary>
        /// Creates a point with a fresh Guid, copies the current Customer, name and address into
        /// it, then opens its form; when the form completes, the new point's reference is raised as
        /// the selection.
        /// </summary>
        public void AddNew(string Name, AddressInfo AddressInfo)
        {
            var NewPoint = new DeliveryPoint
            {
                Id = Guid.NewGuid(),
            };
            NewPoint.Customer.CopyFrom(Customer);
            NewPoint.Name = Name;
            NewPoint.ADR.CopyFrom(AddressInfo);

            Forms.OpenForm(NewPoint, this, () =>
            {
                if (OnSelectionComplete != null)
                {
                    OnSelectionComplete((GuidDataRef)NewPoint.GetRef());
                }
            });
        }

        /// <summary>
        /// The constructor replaces this with an instance configured with count, page size and
        /// handler.
        /// </summary>
        VirtualCollection<GetDeliveryPointsResponse.DeliveryPointData> DS = new VirtualCollection<GetDeliveryPointsResponse.DeliveryPointData>();

        public DeliveryPointsPickup()
        {
            InitializeComponent();
            Loaded += DeliveryPointsPickup_Loaded;
            // Maps the active row onto a three-state paged scrollbar: 0 on the first row, 2 on the
            // last anticipated row, 1 otherwise. With AnticipatedCount 42, row 41 gives 2.
            ResultGrid.ActiveCellChanged += (Sender, Args) =>
            {
                if (ResultGrid.ActiveCell == null) return;
                if (ResultGrid.ActiveCell.Row.RowType != RowType.DataRow) return;
                if (ResultGrid.ItemsSource == null) return;

                if (ResultGrid.ActiveCell.Row.Index == 0)
                {
                    ResultGrid.SetValue(PagedGrid.PagedScrollBarValueProperty, 0d);
                }
                else if (ResultGrid.ActiveCell.Row.Index == DS.AnticipatedCount - 1)
                {
                    ResultGrid.SetValue(PagedGrid.PagedScrollBarValueProperty, 2d);
                }
                else
                {
                    ResultGrid.SetValue(PagedGrid.PagedScrollBarValueProperty, 1d);
                }
            };

            DS = new VirtualCollection<GetDeliveryPointsResponse.DeliveryPointData>();
            // A large guess that holds until a short page reveals the real total; rows are fetched
            // 30 at a time.
            DS.AnticipatedCount = 100000;
            DS.LoadSize = 30;
            DS.ItemDataRequested += DS_ItemDataRequested;
        }

        private void DeliveryPointsPickup_Loaded(object sender, RoutedEventArgs e)
        {
            // Read only at Loaded, so ShowHeaders must be set before the control loads.
            ResultGrid.HeaderVisibility = ShowHeaders ? Visibility.Visible : Visibility.Collapsed;
        }

        void DS_ItemDataRequested(object sender, ItemDataRequestedEventArgs e)
        {
            // The page range comes straight from the collection's request: Limit is the row count
            // and Offset the start index.
            var Request = new GetDeliveryPointsRequest
            {
                APIKey = StorageCache.Current.APIKey,
                Limit = e.ItemsCount,
                Offset = e.StartIndex,
            };

            // A blank or whitespace query adds no name filter, so all of the customer's points are
            // listed.
            if (!string.IsNullOrWhiteSpace(LastQuery))
            {
                Request.Filter.Add("Name", FilterOperand.Operators.Like, LastQuery.Trim());
            }
            Request.Filter.Add("CustomerId", FilterOperand.Operators.Equals, Customer.Id);
            Request.Sorting["Name"] = SortingField.SortingDirection.Asc;
            // Captured now and compared when the response arrives; an Update in between makes this
            // page stale.
            var RequestGeneration = QueryGeneration;

            // Cleared in the dispatched callback before any other check, so errors and stale
            // responses also stop the indicator.
            ResultBox.Waiting = true;
            Request.Send((Response, Exception) =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    ResultBox.Waiting = false;
                    if (Exception != null)
                    {

                    }
                    else
                    {
                        if (RequestGeneration != QueryGeneration) return;
                        DS.LoadItems(Request.Offset, Response.Records);
                        // A page shorter than requested marks the end: offset 30, limit 30 and 12
                        // records set the count to 42.
                        if (Response.Records.Count < Request.Limit)
                        {
                            DS.AnticipatedCount = Request.Offset + Response.Records.Count;
                        }
                        // Auto-selects the first record only for the first page and only when
                        // nothing is active yet.
                        if (ResultGrid.ActiveItem == null && Request.Offset == 0 && Response.Records.Count > 0)
                        {
                            ResultGrid.ActiveItem = Response.Records[0];
                        }
                    }
                });
            });
        }

        void SelectRef(GuidDataRef Ref)
        {
            // Without a listener nothing is done. Otherwise the reference is pre-cached first, and
            // the event is raised on the dispatcher once caching completes.
            if (OnSelectionComplete != null)
            {
                StorageCache.Current.PreCache(this, Ref, () =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        OnSelectionComplete(Ref);
                    });
                });
            }
        }

        private void ResultGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            // The row data is read as IGuidReferenceContainer to get the reference to select.
            var Container = e.Cell.Row.Data as IGuidReferenceContainer;
            SelectRef(Container.GuidDataRef);
        }

        private void ResultGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Up on row 0 and Down on the last row are marked handled and forwarded only when
            // OnKeyPressed has a listener; otherwise the grid moves normally. Enter selects the
            // active row, and Right is left to the grid.
            switch (e.Key)
            {
                case System.Windows.Input.Key.Up:
                {
                    if (ResultGrid.ActiveCell != null)
                    {
                        if (ResultGrid.ActiveCell.Row.Index == 0)
                        {
                            if (OnKeyPressed != null)
                            {
                                e.Handled = true;
                                OnKeyPressed(e.Key);
                            }
                        }
                    }
                    break;
                }

                case System.Windows.Input.Key.Down:
                {
                    if (ResultGrid.ActiveCell != null)
                    {
                        if (ResultGrid.ActiveCell.Row.Index == ResultGrid.Rows.Count - 1)
                        {
                            if (OnKeyPressed != null)
                            {
                                e.Handled = true;
                                OnKeyPressed(e.Key);
                            }
                        }
                    }
                    break;
                }

                case System.Windows.Input.Key.Enter:
                {
                    if (ResultGrid.ActiveCell != null)
                        SelectRef((ResultGrid.ActiveCell.Row.Data as IGuidReferenceContainer).GuidDataRef);
                    break;
                }

                case System.Windows.Input.Key.Right:
                {
                    break;
                }
            }
        }
    }
}
