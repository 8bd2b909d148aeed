/*
 * Filters a paged grid by one date, taken from a date picker placed in a column header. A date
 * change adds a filter under Key with Operator to the grid's request, or removes it when the date
 * is DateTime.MinValue. Both cases then reload the grid from the start. A reload rebuilds the
 * header cells, so each column's last date and filtered flag are kept in a static map keyed by
 * column and then by Key, and the Loaded handler copies them into the new instance.
 * LastFocusedColumn is set before the reload and tells the restored control to take focus again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CALTADEX.Data;
using System.ComponentModel;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Grids;
using CALTADEX.GUI;
using System.Collections.Generic;
namespace CALTADEX.Storage
{
	public partial class DateColumnFilter : UserControl
	{
		public DateColumnFilter()
		{
			// Assigned before InitializeComponent, so an Operator set in XAML is applied
			// afterwards and takes precedence.
			Operator = default(FilterOperand.Operators);
			InitializeComponent();

			// In the designer there is no header cell or grid, so restoring state and wiring the
			// date change are skipped.
			if(DesignerProperties.IsInDesignTool) return;
            this.Loaded += (Sender, Args) =>
            {
                if (Cell == null) return;
                var c = Cell.Column;
                // For group and unbound columns, a header click becomes a sort by Key on the
                // enclosing PagedGrid and is marked handled so it goes no further.
                if (c is GroupColumn || c is UnboundColumn)
                {
                    Cell.MouseLeftButtonDown += (Sender_1, Args_1) =>
                    {
                        var g = this.FindParentOfType<PagedGrid>();
                        if (g == null) return;
                        Args_1.Handled = true;
                        g.PerformSortColumnClick(Key);
                    };
                }
                // A null result means this column was never filtered. Reading fs[Key] creates a
                // default entry when Key is absent, with Value DateTime.MinValue and IsFiltered
                // false.
                var fs = FilterValues[c];
                if (fs != null)
                {
                    FilterValue.NullableDate = fs[Key].Value;
                    CancelFilter.Visibility = fs[Key].IsFiltered ? Visibility.Visible : Visibility.Collapsed;
                    // UpdateGrid and CancelFiltering set LastFocusedColumn just before reloading,
                    // so only the header that caused the reload puts focus back in its picker.
                    if (c == this.FindParentOfType<PagedGrid>().LastFocusedColumn)
                    {
                        FilterValue.Focus();
                    }
                }
                else
                {
                    CancelFilter.Visibility = Visibility.Collapsed;
                }
            };
			// Every date change goes through UpdateFiltering, which chooses between applying and
			// cancelling the filter.
			FilterValue.DateChanged += ()=> UpdateFiltering(); 

        }

        string _Key;
        public string Key 
        {
            // With no Key set, the column's own key is used. Several filters can share one column
            // only if each instance gets a distinct Key.
            get { return _Key == null ? Cell.Column.Key	 : _Key; }
            set { _Key = value; }
        }
        public FilterOperand.Operators Operator
        {
            get { return (FilterOperand.Operators)GetValue(OperatorProperty); }
            set { SetValue(OperatorProperty, value); }
        }
        public static readonly DependencyProperty OperatorProperty
            = DependencyProperty.Register("Operator", typeof(FilterOperand.Operators), typeof(DateColumnFilter), new PropertyMetadata(default(FilterOperand.Operators)));
        
        public PagedGrid TargetGrid
        {
            get { return (PagedGrid)GetValue(TargetGridProperty); }
            set { SetValue(TargetGridProperty, value); }
        }
        public static readonly DependencyProperty TargetGridProperty
            = DependencyProperty.Register("TargetGrid", typeof(PagedGrid), typeof(DateColumnFilter), new PropertyMetadata(null));
        /// <summary>
        /// An explicit TargetGrid wins; otherwise the nearest PagedGrid ancestor is used. When both
        /// are null, UpdateGrid and CancelFiltering return without doing anything.
        /// </summary>
        private PagedGrid Grid { 
            get 
            { 
                if (TargetGrid == null)
                {
                    return this.FindParentOfType<PagedGrid>();
                }
                else
                {
                    return TargetGrid;
                }
            }
        }
        private HeaderCellControl Cell { get { return this.FindParentOfType<HeaderCellControl>(); } }

        private class FilterSettings
        {
            public Nullable<DateTime> Value = new Nullable<DateTime>(System.DateTime.MinValue);
            public bool IsFiltered = false;
        }
        /// <summary>
        /// Reading an absent key adds and returns a fresh FilterSettings, so callers can assign
        /// fields on fs[Key] without checking first.
        /// </summary>
        private class Filters: Dictionary<string, FilterSettings>
        {
            public new FilterSettings this[string Key]
            {
                get 
                {
                    FilterSettings f = null;
                    if (TryGetValue(Key, out f)) return f;
                    f = new FilterSettings();
                    Add(Key, f);
                    return f;
                }
                set
                {
                }
            }

        }
        /// <summary>
        /// Static so the state outlives each control instance, which is recreated along with its
        /// header on every reload.
        /// </summary>
        static WeakMap<Column, Filters> FilterValues = new WeakMap<Column, Filters>();
        void UpdateGrid()
        {
            if (Grid == null) return;
            // Column state is recorded only when the control sits in a header cell; the request
            // filter and the reload happen either way.
            if (Cell != null) 
            {
                var Col = Cell.Column;
                Filters fs = FilterValues[Col];
                if (fs == null) 
                {
                    fs = new Filters();
                    FilterValues[Col] = fs;
                }
                fs[Key].Value = FilterValue.NullableDate;
                fs[Key].IsFiltered = true;
                Grid.LastFocusedColumn = Col;
            
            } 
            // The request gets the non-nullable Date, while the map stores NullableDate for the
            // restore in Loaded.
            Grid.Request.Filter.Add(Key, Operator, FilterValue.Date);
            CancelFilter.Visibility = Visibility.Visible;
            Grid.UpdateFromBegin(null);
        }
        public DateTime Date 
        { 
            get{ return FilterValue.Date; }
            // Setting Date from code applies or cancels the filter at once and causes a reload.
            set { FilterValue.Date = value; UpdateFiltering(); }
        }
        void UpdateFiltering()
        {
            // DateTime.MinValue stands for "no date": a picker showing MinValue removes the Key
            // filter instead of filtering on that date.
            if (FilterValue.Date == DateTime.MinValue) CancelFiltering(); 
            else UpdateGrid(); 
        }
        void CancelFiltering()
        {
            if (Grid == null) return;            
            if (Cell != null)
            {
                var Col	 = Cell.Column;
                var fs = FilterValues[Col];
                // No entry is created here for a column never filtered; only an existing entry is
                // marked unfiltered.
                if (fs != null)
                {
                    fs[Key].Value = FilterValue.NullableDate;
                    fs[Key].IsFiltered = false;
                    Grid.LastFocusedColumn = Col;
                }            
            }
            Grid.Request.Filter.Remove(Key);
            CancelFilter.Visibility = Visibility.Collapsed;
            Grid.UpdateFromBegin(null);
        }
        private void CancelFilter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marked handled so the click does not also reach the header cell, where group and
            // unbound columns would start a sort.
            e.Handled = true;
            FilterValue.IsEditing = false;
            FilterValue.NullableDate = null;
        }
        private void FilterValue_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateFiltering();
        }
	}
}
