/*
 * A text box in a grid column header that filters the enclosing PagedGrid by a prefix on the
 * column's key. Each text change starts a 500 ms timer, and typed input filters at once. Empty
 * text removes the filter; any other text adds a StartsWith filter to the grid's request and
 * reloads from the start. Filter text, caret position and filtered state are kept per Column and
 * key in a static map, so a recreated header control restores them when it loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class StringColumnFilter : UserControl
    {
        private class FilterSettings
        {
            public string Value = "";
            public int SelectionStart = 0;
            public bool IsFiltered = false;
        }

        private class Filters : Dictionary<String, FilterSettings>
        {
            /// <summary>
            /// Reading an unknown key creates and stores default settings, so lookups never fail.
            /// Assignments through this indexer are ignored.
            /// </summary>
            public new FilterSettings this[String Key]
            {
                get
                {
                    FilterSettings Result = null;
                    if (TryGetValue(Key, out Result)) return Result;
                    Result = new FilterSettings();
                    Add(Key, Result);
                    return Result;
                }
                set { }
            }
        }
            
        /// <summary>
        /// Static, so saved settings outlive the header controls that are rebuilt on each reload. A
        /// column with no filter yet reads as null here.
        /// </summary>
        private static WeakMap<Column, Filters> FilterValues = new WeakMap<Column, Filters>();

        private TimerEx FilteringTimer;
        
        private String _Key = null;
        public String Key
        {
            get
            {
                // Without an explicit Key, the key of the enclosing header's column is used, and
                // it is looked up on every read.
                if (_Key == null)
                {
                    HeaderCellControl Header = this.FindParentOfType<HeaderCellControl>();
                    return Header.Column.Key;
                }
                else
                    return _Key;
            }
            set { _Key = value; }
        }

        public StringColumnFilter()
        {
            InitializeComponent();

            // The timer stops itself before filtering, so each time it elapses it applies one
            // update.
            FilteringTimer = new TimerEx(500, delegate() 
            {
                FilteringTimer.Stop();
                UpdateFiltering(); 
            });

            Loaded += OnLoaded;
        }

        void OnLoaded(Object Sender, RoutedEventArgs Args)
        {
            HeaderCellControl Header = this.FindParentOfType<HeaderCellControl>();
            Column Column = Header.Column;

            // For group and unbound columns, a header click is consumed and forwarded to the grid
            // as a sort click on Key.
            if ((Column is GroupColumn) || (Column is UnboundColumn))
            {
                Header.MouseLeftButtonDown += delegate(object Sender_, MouseButtonEventArgs Args_)
                {
                    PagedGrid Parent = this.FindParentOfType<PagedGrid>();
                    if (Parent == null) return;
                    Args_.Handled = true;
                    Parent.PerformSortColumnClick(Key);
                };
            }

            Filters _Filters = FilterValues[Column];
            if (_Filters != null)
            {
                FilterValue.Text = _Filters[Key].Value;
                FilterValue.SelectionStart = _Filters[Key].SelectionStart;
                CancelFilter.Visibility = _Filters[Key].IsFiltered ? Visibility.Visible : Visibility.Collapsed;
                // The box gets focus back when this column was the last one filtered.
                if (Column == this.FindParentOfType<PagedGrid>().LastFocusedColumn)
                {
                    FilterValue.Focus();
                }
            }
            else
            {
                CancelFilter.Visibility = Visibility.Collapsed;
            }
            // Subscribed only after the saved text has been restored, so restoring it does not
            // start the timer.
            FilterValue.TextChanged += delegate(Object Sender_, TextChangedEventArgs Args_)
            {
                FilteringTimer.Start();
            };
        }

        void UpdateGrid()
        {
            PagedGrid Grid = this.FindParentOfType<PagedGrid>();
            if (Grid == null) return;

            HeaderCellControl Header = this.FindParentOfType<HeaderCellControl>();

            Column Column = Header.Column;
            if (Column == null) return;

            // The column's settings map is created on its first filter.
            Filters _Filters = FilterValues[Column];
            if (_Filters == null)
            {
                _Filters = new Filters();
                FilterValues[Column] = _Filters;
            }
            _Filters[Key].Value = FilterValue.Text;
            _Filters[Key].SelectionStart = FilterValue.SelectionStart;
            _Filters[Key].IsFiltered = true;
            Grid.LastFocusedColumn = Column;
            
            Grid.Request.Filter.Add(Key, FilterOperand.Operators.StartsWith, FilterValue.Text);
            CancelFilter.Visibility = Visibility.Visible;
            // Reloads the grid from the first page with the new request filter.
            Grid.UpdateFromBegin();
        }

        void UpdateFiltering()
        {
            // Empty text removes the filter rather than filtering on an empty prefix.
            if (FilterValue.Text == "")
            {
                CancelFiltering();
            }
            else
            {
                UpdateGrid();
            }
        }

        void CancelFiltering()
        {
            PagedGrid Grid = this.FindParentOfType<PagedGrid>();
            if (Grid == null) return;

            HeaderCellControl Header = this.FindParentOfType<HeaderCellControl>();

            Column Column = Header.Column;
            if (Column == null) return;

            FilterValue.Text = "";
            Filters _Filters = FilterValues[Column];
            // Settings are updated only if the column already has a map; none is created just to
            // store a cancelled state.
            if (_Filters != null)
            {
                _Filters[Key].Value = FilterValue.Text;
                _Filters[Key].SelectionStart = FilterValue.SelectionStart;
                _Filters[Key].IsFiltered = false;
                Grid.LastFocusedColumn = Column;
            }
            
            Grid.Request.Filter.Remove(Key);
            CancelFilter.Visibility = Visibility.Collapsed;
            Grid.UpdateFromBegin();
        }

        private void FilterValue_TextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed input skips the timer delay and filters right away.
            FilteringTimer.Stop();
            UpdateFiltering();
        }

        private void CancelFilter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marked handled so the click does not also reach the header's own click handling.
            e.Handled = true;
            CancelFiltering();
        }
    }
}
