/*
 * A search-as-you-type picker that lists entities of one kind in a paged grid and reports the one
 * the user picks. Update stores the query, bumps a version counter and refreshes a virtual
 * collection. The collection asks for pages through DS_ItemDataRequested, which sends a request
 * filtered by name prefix and sorted by name, and loads the reply only if no newer query has
 * started meanwhile. Enter or a double-click passes the row's reference to SelectRef, which
 * pre-caches a copy and then raises OnSelectionComplete. Up on the first row and Down on the last
 * row go out through OnKeyPressed instead.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class EntitiesPickup : UserControl, IRefPickup
    {
        public EntityRef Kind
        {
            get { return _Kind; }
            set { _Kind = value; }
        }

        public event RefPickupCompleteEventHandler OnSelectionComplete;

        public event RefPickupKeyDownEventHandler OnKeyPressed;

        /// <summary>
        /// The constructor replaces this instance with a configured one.
        /// </summary>
        VirtualCollection<GetEntitiesResponse.EntityData> DS = new VirtualCollection<GetEntitiesResponse.EntityData>();

        /// <summary>
        /// Static, so every EntitiesPickup shares it: paging and AddNew use whatever query any
        /// picker set last.
        /// </summary>
        private static String LastQuery;

        /// <summary>
        /// Incremented by each Update. A page request captures it and drops its reply if it has
        /// changed, so rows from an older query never reach the collection.
        /// </summary>
        private int QueryVersion;

        public void Update(String Query)
        {
            // With no storage URL, nothing changes: neither LastQuery nor the grid.
            if (StorageRequest.DefaultUrl == null) return;
            LastQuery = Query;
            QueryVersion++;

            // The first call binds the grid to DS. Later calls also restore the 100000 estimate,
            // because a short page of the previous query may have cut AnticipatedCount to that
            // query's real total.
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
            ResultGrid.ActiveItem = null;
            ResultGrid.Visibility = Visibility.Visible;
        }

        public bool SetFocusOnFirstResultAsPossible = false;

        public void AddNew()
        {
            // The new reference and its data share one fresh Guid, and the entity is named after
            // the last query. The form's completion callback reports the new reference as the
            // selection.
            EntityRef NewRef = (EntityRef)Kind.NewRef();
            NewRef.CreateData();
            Entity Entity = (Entity)NewRef.Data;
            NewRef.Id = Guid.NewGuid();
            Entity.Id = NewRef.Id;
            Entity.Name = LastQuery;
            Forms.OpenForm(NewRef, this, delegate()
                {
                    if (OnSelectionComplete != null)
                    {
                        OnSelectionComplete(NewRef);
                    }
                });
        }

        public String AddNewMessageId
        {
            get 
            {
                // For a type named X returned by NewObj this gives "XAddNew".
                if (Kind == null)
                    return "EntityAddNew";
                else
                    return Kind.NewObj().GetType().Name + "AddNew";
            }
        }

        public bool SetFocusOnFirstResult()
        {
            if (ResultGrid.Rows.Count > 0)
            {
                ResultGrid.Focus();
                ResultGrid.ActiveItem = ResultGrid.Rows[0].Data;
                return true;
            }
            else
                return false;
        }

        public bool SetFocusOnLastResult()
        {
            if (ResultGrid.Rows.Count > 0)
            {
                ResultGrid.Focus();
                ResultGrid.ActiveItem = ResultGrid.Rows[ResultGrid.Rows.Count - 1].Data;
                // Runs after the current dispatcher work, so the grid can first set up the active
                // cell for the new active item. The cell's control gets focus only if that cell is
                // in a data row.
                this.Dispatcher.BeginInvoke(delegate()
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
            else
                return false;
        }

        public void DoAdvancedSearch()
        {

        }

        public EntitiesPickup()
        {
            InitializeComponent();
            ResultGrid.Style = Application.Current.Resources["PagedXamGrid"] as Style;
            // Maps the active row to the paged scroll bar: 0.0 for the first row, 2.0 for the row
            // at AnticipatedCount - 1, and 1.0 otherwise. For example, once a short page has set
            // AnticipatedCount to 30, row 29 gives 2.0.
            ResultGrid.ActiveCellChanged += delegate(Object Sender, EventArgs Args)
            {                    
                if (ResultGrid.ActiveCell == null) return;
                if (ResultGrid.ActiveCell.Row.RowType != RowType.DataRow) return;
                if (ResultGrid.ItemsSource == null) return;

                if (ResultGrid.ActiveCell.Row.Index == 0)
                {
                    ResultGrid.SetValue(PagedGrid.PagedScrollBarValueProperty, 0.0);
                }
                else if (ResultGrid.ActiveCell.Row.Index == DS.AnticipatedCount - 1)
                {
                    ResultGrid.SetValue(PagedGrid.PagedScrollBarValueProperty, 2.0);
                }
                else
                {
                    ResultGrid.SetValue(PagedGrid.PagedScrollBarValueProperty, 1.0);
                }
            };

            DS = new VirtualCollection<GetEntitiesResponse.EntityData>();
            // A provisional total that holds until a page shorter than requested reveals the real
            // count. LoadSize sets how many items each page request asks for.
            DS.AnticipatedCount = 100000;
            DS.LoadSize = 30;
            DS.ItemDataRequested += new EventHandler<ItemDataRequestedEventArgs>(DS_ItemDataRequested);
        }

        void DS_ItemDataRequested(object sender, ItemDataRequestedEventArgs e)
        {
            int RequestVersion = QueryVersion;
            GetEntitiesRequest Request = new GetEntitiesRequest()
            {
                APIKey = StorageCache.Current.APIKey,
                Kind = Kind,
                Limit = e.ItemsCount,
                Offset = e.StartIndex,
            };

            // A query that is empty or only whitespace sends no filter, so every entity of the
            // kind is listed.
            if (!String.IsNullOrWhiteSpace(LastQuery))
            {
                Request.Filter.Add("Name", FilterOperand.Operators.StartsWith, LastQuery.Trim());
            }
            // A fixed name order keeps offsets consistent between separately requested pages.
            Request.Sorting["Name"] = SortingField.SortingDirection.Ascensing;

            Request.Send((Response, Exception) =>
            {
                // A failed request is dropped and those items stay unloaded.
                if (Exception != null) return;
                this.Dispatcher.BeginInvoke(delegate()
                {
                    // A reply for a query that Update has since replaced is ignored.
                    if (RequestVersion != QueryVersion) return;
                    DS.LoadItems(Request.Offset, Response.Records);
                    if (Response.Records.Count < Request.Limit)
                    {
                        // A short page marks the end. For example, Offset 60, Limit 30 and 12
                        // records give AnticipatedCount 72.
                        DS.AnticipatedCount = Request.Offset + Response.Records.Count;
                    }
                    // Only the first page, and only when nothing is active yet, makes its first
                    // record active.
                    if ((ResultGrid.ActiveItem == null) && (Request.Offset == 0) && (Response.Records.Count > 0))
                    {
                        ResultGrid.ActiveItem = Response.Records[0];
                    }
                });
            });
        }

        private void SelectRef(GuidDataRef SelectedRef)
        {
            if (OnSelectionComplete != null)
            {
                // With no subscriber nothing happens, and no pre-caching is done either. The
                // selected reference is copied into a new reference of the picker's kind.
                GuidDataRef NewRef = (GuidDataRef)Kind.NewRef();
                NewRef.CopyFrom(SelectedRef);

                // The selection is reported only after PreCache calls back, and it is raised
                // through the dispatcher.
                StorageCache.Current.PreCache(this, NewRef, () => this.Dispatcher.BeginInvoke(() => OnSelectionComplete(NewRef)));
            }
        }

        private void ResultGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            IGuidReferenceContainer RefContainter = e.Cell.Row.Data as IGuidReferenceContainer;
            SelectRef(RefContainter.GuidDataRef);
        }

        private void ResultGrid_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    // Up on row 0 is taken from the grid only when someone listens on
                    // OnKeyPressed. Otherwise the grid handles the key as usual.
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
                case Key.Down:
                    if (ResultGrid.ActiveCell != null)
                    {
                        // Likewise, Down is forwarded only from the last row.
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
                case Key.Enter:
                    if (ResultGrid.ActiveCell == null) break;
                    IGuidReferenceContainer RefContainter = ResultGrid.ActiveCell.Row.Data as IGuidReferenceContainer;
                    SelectRef(RefContainter.GuidDataRef);
                    break;
                case Key.Right:                    
                    break;
            }
        }
                
        EntityRef _Kind;
     
        private bool _ShowHeaders;
        public bool ShowHeaders
        {
            get { return _ShowHeaders; }
            set { _ShowHeaders = value; }
        }
    }
}
