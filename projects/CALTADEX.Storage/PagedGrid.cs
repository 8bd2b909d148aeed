/*
 * Shows server-side records in an Infragistics XamGrid backed by a VirtualCollection that loads
 * rows in windows. It also provides a "New" menu and a top-right slot for host content. Loading
 * starts on Loaded: Update either builds the virtual collection for Request's record type or
 * refreshes it. The collection then raises ItemDataRequested, whose handler fills Request's paging
 * fields, sends it and loads the returned records on the dispatcher. A QueryVersion counter shared
 * by Update and that handler drops responses that arrive after a refresh. Column-header sorting
 * becomes a single-key sort on Request followed by a reload, and double-clicking a data row either
 * opens a form or reports the row as the chosen item.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using CALTADEX.Communication;
using CALTADEX.Data;
using CALTADEX.GUI;
using Infragistics.Controls.Menus;

namespace CALTADEX.Storage
{
    public class PagedGrid : FaultableControl
    {
        // Members
        public static readonly DependencyProperty PagedScrollBarValueProperty = DependencyProperty.Register("PagedScrollBarValue", typeof(double), typeof(XamGrid), new PropertyMetadata(0.0));
        //
        public Column LastFocusedColumn;
        private Grid LayoutGrid;
        private XamGrid ContentGrid;
        private AsyncBox ContentBox;
        /// <summary>
        /// Incremented on every refresh; each page request captures it, and a response whose
        /// captured value no longer matches is discarded.
        /// </summary>
        private int QueryVersion;

        public GuidDataRef Kind { get; set; }
        /// <summary>
        /// Untyped access to Kind; the setter casts, so a value that is not a GuidDataRef throws
        /// InvalidCastException, while null passes.
        /// </summary>
        public Object KindEx
        {
            get
            {
                return Kind;
            }
            set
            {
                Kind = (GuidDataRef)value;
            }
        }

        private PagedRequest _Request;
        public PagedRequest Request
        {
            get
            {
                return _Request;
            }
            set
            {
                _Request = value;
            }
        }
        /// <summary>
        /// Untyped access to Request with the same casting rule as KindEx.
        /// </summary>
        public Object RequestEx
        {
            get
            {
                return _Request;
            }
            set
            {
                _Request = (PagedRequest)value;
            }
        }

        ContentControl TopRightContentControl;
        /// <summary>
        /// Hosted in row 0, column 1, beside the menu; reading or writing before the constructor
        /// runs is impossible, since the constructor creates the control.
        /// </summary>
        public Object TopRightContent
        {
            get
            {
                return TopRightContentControl.Content;
            }
            set
            {
                TopRightContentControl.Content = value;
            }
        }

        /// <summary>
        /// Auto-generation is turned off below, so the host must add columns through this
        /// collection.
        /// </summary>
        public ColumnBaseCollection Columns
        {
            get
            {
                return ContentGrid.Columns;
            }
        }

        public bool Waiting
        {
            get
            {
                return ContentBox.Waiting;
            }
            set
            {
                ContentBox.Waiting = value;
            }
        }

        public PagedGrid()
        {            
            LayoutGrid = new Grid();
            ContentGrid = new XamGrid();
            ContentBox = new AsyncBox();

            ContentBox.Margin = new Thickness(0, 2, 0, 0);

            DependencyProperty AscSortIndicatorVisibilityProperty = XamGridPatch.AscSortIndicatorVisibility;
            DependencyProperty DescSortIndicatorVisibilityProperty = XamGridPatch.DescSortIndicatorVisibility;

    		this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			// Column 0 sizes to the menu and column 1 takes the rest; row 0 holds the menu and
			// top-right content, row 1 the grid, and row 2 stays empty in this code.
			LayoutGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition() {
				Width = new System.Windows.GridLength(0, GridUnitType.Auto)});
			LayoutGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition() {
				Width = new System.Windows.GridLength(1, GridUnitType.Star)});
			LayoutGrid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition() {
				Height = new System.Windows.GridLength(0, GridUnitType.Auto)});
			LayoutGrid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition() {
				Height = new System.Windows.GridLength(1, GridUnitType.Star)});
			LayoutGrid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition() {
				Height = new System.Windows.GridLength(0, GridUnitType.Auto)});
			ContentGrid.AutoGenerateColumns = false;
			ContentGrid.SortingSettings.AllowSorting = true;
			ContentGrid.FilteringSettings.AllowFiltering = FilterUIType.None;
			ContentGrid.SelectionSettings.RowSelection = SelectionType.Single;
			ContentGrid.SelectionSettings.CellClickAction = CellSelectionAction.SelectCell;
			ContentGrid.Style = Application.Current.Resources["PagedXamGrid"] as Style;
            ContentGrid.ActiveCellChanged += delegate(Object Sender, EventArgs Args)
            {
                // Header, footer and other non-data rows are ignored.
                if (ContentGrid.ActiveCell == null)
                    return;

                if (ContentGrid.ActiveCell.Row.RowType != Infragistics.Controls.Grids.RowType.DataRow)
                    return;

                // Dynamic because the collection's generic type is only known at runtime from
                // Request.GetRecordType().
                dynamic DS = ContentGrid.ItemsSource;

                if (DS == null)
                    return;

                // Example: with AnticipatedCount 100000, index 99999 sets 2.0; after a short page
                // trims the count to 42, index 41 sets 2.0.
                if (ContentGrid.ActiveCell.Row.Index == 0)
                    ContentGrid.SetValue(PagedScrollBarValueProperty, 0.0);
                else if (ContentGrid.ActiveCell.Row.Index == (0 + DS.AnticipatedCount - 1))
                    ContentGrid.SetValue(PagedScrollBarValueProperty, 2.0);
                else
                    ContentGrid.SetValue(PagedScrollBarValueProperty, 1.0);
            };
            ContentBox.Content = ContentGrid;
			LayoutGrid.Children.Add(ContentBox);
			System.Windows.Controls.Grid.SetRow(ContentBox, 1);
			System.Windows.Controls.Grid.SetColumn(ContentBox, 0);
			System.Windows.Controls.Grid.SetColumnSpan(ContentBox, 2);
			base.Content = LayoutGrid;
            ContentGrid.CellDoubleClicked += delegate(Object Sender, CellClickedEventArgs Args)
            {
                if (Args.Cell.Row.RowType != Infragistics.Controls.Grids.RowType.DataRow)
                    return;

                if (!(Args.Cell.Row.Data is IGuidReferenceContainer))
                    return;

                // Rows whose data carries no reference do nothing.
                GuidDataRef Ref = (Args.Cell.Row.Data as IGuidReferenceContainer).GuidDataRef;

                if (Ref == null)
                    return;

                // Deferred through the dispatcher so the page lookup and form opening run after
                // the click event finishes.
                Dispatcher.BeginInvoke(delegate
                {
                    Page Parent = DependencyObjectHelper.FindParentOfType<Page>(this);

                    // Without a choose handler on the enclosing page, the form opens on a new
                    // reference filled by CopyFrom rather than on the row's own reference, and the
                    // callback passed to OpenForm reloads the grid.
                    if (DataList.GetOnChoose(Parent) == null)
                    {
                        DataRef NRef = Ref.NewRef();
                        NRef.CopyFrom(Ref);
                        Forms.OpenForm(NRef, this,
                            delegate
                            {
                                Update(null);
                            });
                    }
                    else
                    {
                        // In choose mode, the row's reference is stored as the choice, the choose
                        // action runs, and the page is accepted.
                        DataList.SetChoosedRef(Parent, Ref);
                        DataList.DoChoose(Parent);
                        AcceptPage.Do(Parent);
                    }
                });
            };
            ContentGrid.ColumnSorting += delegate(Object Sender, SortingCancellableEventArgs Args)
            {
                // The grid's own local sort is cancelled because sorting is done by the server
                // through Request.Sorting.
                Args.Cancel = true;

                PerformSortColumnClick(Args.Column.Key);
            };
            Loaded += delegate(Object Sender, RoutedEventArgs Args)
            {
                // Skips loading inside a designer, where no server request should be made.
                if (DesignerProperties.IsInDesignTool)
                    return;

                Update(null);
            };
            var innerGrid1 = new XamMenu();
            innerGrid1.Style = Application.Current.Resources["XamMenuForm"] as Style;
            var menuItem1 = new XamMenuItem();
            menuItem1.Header = Localization.Localize("New");
            menuItem1.Style = Application.Current.Resources["XamMenuItemCreateButton"] as Style;
            menuItem1.Click += delegate(Object Sender, EventArgs Args)
                {
                    // Needs Kind to be set, and assumes NewRef returns a GuidDataRef so that a
                    // fresh Id can be assigned before the data is created.
                    DataRef Rf = Kind.NewRef();
                    
                    (Rf as GuidDataRef).Id = Guid.NewGuid();
                    
                    Rf.CreateData();

                    Forms.OpenForm(Rf, this,
                        delegate
                        {
                            Update(null);
                        });
                };
            innerGrid1.Items.Add(menuItem1);
            LayoutGrid.Children.Add(innerGrid1);
            System.Windows.Controls.Grid.SetRow(innerGrid1, 0);
            System.Windows.Controls.Grid.SetColumn(innerGrid1, 0);
			TopRightContentControl = new System.Windows.Controls.ContentControl();
			TopRightContentControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			TopRightContentControl.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
			LayoutGrid.Children.Add(TopRightContentControl);
			System.Windows.Controls.Grid.SetRow(TopRightContentControl, 0);
			System.Windows.Controls.Grid.SetColumn(TopRightContentControl, 1);
        }

        /// <summary>
        /// Cycles one column through ascending and descending order. Example: with "Name"
        /// ascending, clicking "Date" gives Date ascending and removes Name; clicking "Date" again
        /// gives descending, and a third click gives ascending again.
        /// </summary>
        public void PerformSortColumnClick(String Key)
        {
            // null -> asc -> desc -> asc -> ..on and on and on
            SortingField.SortingDirection? NewSortingDir = Request.Sorting[Key];

            // A null direction counts as unsorted, so both unsorted and descending columns move to
            // ascending.
            if (NewSortingDir == null || (SortingField.SortingDirection)NewSortingDir == SortingField.SortingDirection.DESC)
            {
                NewSortingDir = SortingField.SortingDirection.ASC;
            }
            else
            {
                NewSortingDir = SortingField.SortingDirection.DESC;
            }

            // Clearing first keeps at most one sort key in the request.
            Request.Sorting.Clear();
            Request.Sorting[Key] = NewSortingDir;

            // Header arrows are updated before reloading so they reflect the new order at once.
            SetColumnsSorting();
            Update(null);
        }

        private void SetColumnsSorting()
        {
            foreach (Column CCol in ContentGrid.Columns.AllColumns)
                SetColumnSorting(CCol);
        }

        private void SetColumnSorting(Column Col)
        {
            SortingField.SortingDirection? SortDir = Request.Sorting[Col.Key];

            // A column shows at most one arrow; columns absent from Sorting hide both.
            Col.SetValue(XamGridPatch.AscSortIndicatorVisibility, SortDir != null && (SortingField.SortingDirection)SortDir == SortingField.SortingDirection.ASC ? Visibility.Visible : Visibility.Collapsed);
            Col.SetValue(XamGridPatch.DescSortIndicatorVisibility, SortDir != null && (SortingField.SortingDirection)SortDir == SortingField.SortingDirection.DESC ? Visibility.Visible : Visibility.Collapsed);
        }

        public void UpdateFromBegin()
        {
            Update(null);
        }

        public void UpdateFromBegin(Action OnComplete)
        {
            Update(OnComplete);
        }

        public void Update(Action OnComplete)
        {
            // Without a server address, nothing is loaded, and any existing rows stay as they are.
            if (StorageRequest.DefaultUrl == null)
                return;

            dynamic DS;

            // The collection is built only once, so a later change of Request's record type is not
            // picked up while ItemsSource is set.
            if (ContentGrid.ItemsSource == null)
            {
                DS = Activator.CreateInstance(typeof(VirtualCollection<>).MakeGenericType(Request.GetRecordType()));
                // An assumed upper bound; the first short page trims it to the real count. Each
                // fetch asks for 30 rows.
                DS.AnticipatedCount = 100000;
                DS.LoadSize = 30;

                EventHandler<Infragistics.Collections.ItemDataRequestedEventArgs> ItemDataRequestedDS = new EventHandler<Infragistics.Collections.ItemDataRequestedEventArgs>(DS_ItemDataRequested);

                DS.ItemDataRequested += ItemDataRequestedDS;

                ContentGrid.ItemsSource = DS;
            }
            else
            {
                DS = ContentGrid.ItemsSource;
                // Bumping the version before Refresh makes in-flight responses for the old query
                // be ignored.
                QueryVersion++;
                DS.Refresh();
                // Restores the bound, because an earlier short page may have lowered it (for
                // example to 42) and the new query can return more rows.
                DS.AnticipatedCount = 100000;
            }
        }

        private void DS_ItemDataRequested(object sender, Infragistics.Collections.ItemDataRequestedEventArgs e)
        {
            dynamic DS = sender;

            // Entity requests take their kind from Kind, which must then be an EntityRef.
            if (Request is GetEntitiesRequest)
            {
                (Request as GetEntitiesRequest).Kind = (EntityRef)Kind;
            }
            // Request is one shared object rewritten for every window the grid asks for.
            Request.APIKey = StorageCache.Current.APIKey;
            Request.Limit = e.ItemsCount;
            Request.Offset = e.StartIndex;
            Request.ExceptionsPanel = LayoutGrid;

            // Limit and Offset are copied because a later window request can overwrite Request's
            // fields before this response arrives.
            Int32 Limit = Request.Limit;
            Int32 Offset = Request.Offset;
            int RequestVersion = QueryVersion;

            ContentBox.Waiting = true;

            // The callback may run off the UI thread, so its work is marshalled through the
            // dispatcher.
            Request.SendPaged(delegate(PagedResponse Response, Exception Exception)
            {
                Dispatcher.BeginInvoke(delegate
                {
                    // Cleared even for stale responses; when requests overlap, the first to finish
                    // clears the indicator.
                    ContentBox.Waiting = false;
                    if (RequestVersion != QueryVersion) return;

                    // A failed request loads nothing, and that window's rows stay unloaded.
                    if (Exception != null)
                    {
                        return;
                    }

                    dynamic Res = Response;

                    DS.LoadItems(Offset, Res.Records);

                    // A short page marks the end of the data. Example: Offset 60, Limit 30 and 12
                    // records set the count to 72.
                    if (Res.Records.Count < Limit)
                    {
                        DS.AnticipatedCount = Offset + Res.Records.Count;
                    }
                });
            });
        }

        public void Test()
        {
            // Detaching and reattaching the same collection makes the grid rebind to it without
            // reloading data.
            dynamic DS = ContentGrid.ItemsSource;
            ContentGrid.ItemsSource = null;
            ContentGrid.ItemsSource = DS;
        }
    }
}
