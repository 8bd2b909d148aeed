/*
 * Shows a customer lookup list for a typed query. Update sends a search for names containing the
 * trimmed query, capped at 20 records and sorted by name, and shows the results in ResultGrid
 * sized to fit them, or hides the grid when there is nothing to show. QueryVersion is bumped on
 * each Update and checked again on the dispatcher, so only the reply to the latest query touches
 * the grid. Once the grid is visible, SetFocusOnFirstResult or SetFocusOnLastResult moves keyboard
 * focus into it. From there, Up on the first row or Down on the last row is passed out through
 * OnKeyPressed, and Enter or a double click reports the chosen record's GuidDataRef through
 * OnSelectionComplete.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CALTADEX.Data;
using CALTADEX.GUI;
using Infragistics.Controls.Grids;
using System.Windows.Threading;

namespace CALTADEX.Storage
{
    public partial class CustomersPickup : UserControl, IRefPickup
    {
        public CustomersPickup()
        {
            InitializeComponent();
        }

        #region IRefPickup Members

        public event RefPickupCompleteEventHandler OnSelectionComplete;

        public event RefPickupKeyDownEventHandler OnKeyPressed;

        /// <summary>
        /// Shared by Update and its reply callbacks: each call increments it and captures the new
        /// value, and a reply whose captured value no longer matches is dropped. For example,
        /// queries "ab" then "abc" get versions 1 and 2; if the reply for "ab" arrives last, it
        /// compares 1 with 2 and returns without changing the grid.
        /// </summary>
        private int QueryVersion;

        public void Update(string Query)
        {
            // This is incremented even for a blank query, so a reply still pending from an earlier
            // query is discarded instead of reopening the grid that is hidden just below.
            QueryVersion++;
            int RequestVersion = QueryVersion;
            if (string.IsNullOrWhiteSpace(Query))
            {
                this.ResultGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                var Request = new GetCustomersRequest()
                {
                    APIKey = StorageCache.Current.APIKey,
                    Limit = 20,
                };
                Request.Filter.Add("Name", FilterOperand.Operators.Contains, Query.Trim());
                Request.Sorting["Name"] = SortingField.SortingDirection.Ascending;
                Request.Send((Response, Exception) =>
                {
                    // When the request fails, nothing is done, so the grid keeps whatever it
                    // showed before.
                    if (Exception == null)
                    {
                        // The version check and the grid changes both run through the Dispatcher,
                        // so they happen on the UI thread, in order with later Update calls.
                        Dispatcher.BeginInvoke(() =>
                        {
                            if (RequestVersion != QueryVersion) return;
                            if (Response.Records.Count == 0)
                            {
                                this.ResultGrid.ItemsSource = null;
                                this.ResultGrid.Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else
                            {
                                this.ResultGrid.ItemsSource = Response.Records;
                                // The grid height is the row height times the record count. With a
                                // row height of 24 and the limit of 20 records, the grid grows to
                                // at most 480.
                                this.ResultGrid.Height = this.ResultGrid.RowHeight.Value * Response.Records.Count;
                                this.ResultGrid.Visibility = System.Windows.Visibility.Visible;
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// This returns false while the grid is hidden, for example after a blank query or an empty
        /// result, so the caller can keep focus where it is.
        /// </summary>
        public bool SetFocusOnFirstResult()
        {
            if (this.ResultGrid.Visibility == System.Windows.Visibility.Visible)
            {
                this.ResultGrid.Focus();
                // Row 0 exists here because Update makes the grid visible only when at least one
                // record came back.
                this.ResultGrid.ActiveItem = this.ResultGrid.Rows[0].Data;
                return true;
            }
            else
                return false;
        }

        public bool SetFocusOnLastResult()
        {
            if (this.ResultGrid.Visibility == System.Windows.Visibility.Visible)
            {
                this.ResultGrid.Focus();
                this.ResultGrid.ActiveItem = this.ResultGrid.Rows[this.ResultGrid.Rows.Count - 1].Data;

                // Focusing the active cell's control is deferred through the Dispatcher, so it
                // runs after this method returns. The checks skip the step when there is no active
                // cell or the active row is not a data row.
                Dispatcher.BeginInvoke(() =>
                {
                    if(this.ResultGrid.ActiveCell!=null)
                    if (this.ResultGrid.ActiveCell.Row.RowType == RowType.DataRow)
                    {
                        this.ResultGrid.ActiveCell.Control.Focus();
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

        public void AddNew()
        {

        }

        public string AddNewMessageId
        {
            get
            {
                return "CustomerAddNew";
            }
        }

        bool showHedaders = false;
        public bool ShowHeaders { get => showHedaders; set => showHedaders = value; }
        #endregion

        private void ResultGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            IGuidReferenceContainer c = ((CellBase)e.Cell).Row.Data as IGuidReferenceContainer;

            if (OnSelectionComplete != null)
            {
                OnSelectionComplete(c.GuidDataRef);
            }
        }

        private void ResultGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Up on the first row is marked handled and passed to the owner through
                // OnKeyPressed; on any other row, or with no listener, the grid handles the key
                // itself.
                case Key.Up:
                    if (ResultGrid.ActiveCell != null)
                        if (this.ResultGrid.ActiveCell.Row.Index == 0)
                            if (OnKeyPressed != null)
                            {
                                e.Handled = true;
                                OnKeyPressed(e.Key);
                            }
                    break;
                // Down is passed out the same way, but only on the last row, where Rows.Count - 1
                // is the final index.
                case Key.Down:
                    if (ResultGrid.ActiveCell != null)
                        if (this.ResultGrid.ActiveCell.Row.Index == this.ResultGrid.Rows.Count - 1)
                            if (OnKeyPressed != null)
                            {
                                e.Handled = true;
                                OnKeyPressed(e.Key);
                            }
                    break;
                case Key.Enter:
                    if (OnSelectionComplete != null && ResultGrid.ActiveCell != null)
                    {
                        // Enter with no active cell, as when the grid got focus without
                        // SetFocusOnFirstResult or SetFocusOnLastResult, selects nothing.
                        OnSelectionComplete((this.ResultGrid.ActiveCell.Row.Data as IGuidReferenceContainer).GuidDataRef);
                    }
                    break;
                case Key.Right:
                    break;
            }
        }

    }
}
