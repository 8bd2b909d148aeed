/*
 * Shows a grid of delivery orders that can be filtered by order state, by geocoding state and by
 * date pickers, and lets the user open a planning form or a right-click menu for a single order.
 * The constructor fills both combo boxes with FilterContainer entries, and each entry holds an
 * action that adds or removes one condition on the grid's request. A selection change runs that
 * action and then makes the grid update from the beginning. Callers may set the public
 * initial-value fields before the page loads, and the Loaded handler then applies them by matching
 * each entry's Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Navigation;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Grids;
using System.Collections.Generic;
using CALTADEX.Data;
using CALTADEX.GUI;


namespace CALTADEX.Storage
{
    public partial class DeliveryOrdersEx : Page
    {
        /// <summary>
        /// One combo entry. Name is the text shown, Filter changes the grid request when the entry
        /// is selected, and Tag holds the enum value used to preselect it. Tag is null for the
        /// "all" entry.
        /// </summary>
        public class FilterContainer
        {
            public Action Filter;
            public string Name { get; set; }
            public object Tag = null;
        }

        /// <summary>
        /// A single popup is reused for every right-click menu, and each new menu replaces its
        /// child.
        /// </summary>
        Popup Popup = new Popup();
        /// <summary>
        /// DateTime.MinValue, the default, means not set, and in that case Loaded leaves the
        /// created-date picker as it is.
        /// </summary>
        public DateTime CreatedFromFilterInitialValue;
        /// <summary>
        /// While these stay null, the combos keep their first "all" entry.
        /// </summary>
        public DeliveryOrderGeoState? GeoStateFilterInitialValue = null;
        public DeliveryOrderState? StateFilterInitialValue = null;

        public DeliveryOrdersEx()
        {
            InitializeComponent();
            // The combo lists must exist before Loaded runs, because Loaded searches their
            // ItemsSource for the initial values.
            MakeStates();
            MakeGeoStates();
            this.Loaded += new RoutedEventHandler(DeliveryOrdersEx_Loaded);
        }

        void DeliveryOrdersEx_Loaded(object sender, RoutedEventArgs e)
        {
            if (CreatedFromFilterInitialValue != DateTime.MinValue)
            {
                CreatedDateFilter.Date = CreatedFromFilterInitialValue;
            }
            if (GeoStateFilterInitialValue.HasValue)
            {
                // The search stops at the first entry whose Tag equals the requested value. If
                // none matches, the earlier selection stays.
                foreach (object item in GeoCombo.ItemsSource)
                {
                    FilterContainer fc = (FilterContainer)item;
                    object tag = fc.Tag;
                    // The type check skips the "all" entry, whose Tag is null, so the unboxing
                    // cast below is never given null.
                    if (tag is DeliveryOrderGeoState)
                        if ((DeliveryOrderGeoState)tag == GeoStateFilterInitialValue.Value)
                        {
                            GeoCombo.SelectedItem = item;
                            break;
                        }
                    
                }
            }
            if (StateFilterInitialValue.HasValue)
            {
                // Works like the geo search above, but against the State combo.
                foreach (object item in StateCombo.ItemsSource)
                {
                    FilterContainer fc = (FilterContainer)item;
                    object tag = fc.Tag;
                    if (tag is DeliveryOrderState)
                        if ((DeliveryOrderState)tag == StateFilterInitialValue.Value)
                        {
                            StateCombo.SelectedItem = item;
                            break;
                        }
                    
                }
            }
        }

        void MakeGeoStates()
        {
            List<FilterContainer> list = new List<FilterContainer>();
            list.Add(new FilterContainer
            {
                Tag = null,
                Name = Localization.Localize("DeliveryOrderGeoState.AllStates"),
                Filter = () =>
                {
                    // Removing by the column name clears only the GeoState condition, so the State
                    // condition and any other conditions stay.
                    DeliveryOrdersGrid.Request.Filter.Remove("GeoState");
                }
            });
            list.Add(new FilterContainer
            {
                Tag = DeliveryOrderGeoState.FullyGeocoded,
                Name = Localization.Localize("DeliveryOrderGeoState.FullyGeocoded"),
                Filter = () =>
                {
                    // The filter value is the enum converted to its integer value.
                    DeliveryOrdersGrid.Request.Filter.Add("GeoState", FilterOperand.Operators.EqualTo, (int)DeliveryOrderGeoState.FullyGeocoded);
                }
            });
            list.Add(new FilterContainer()
            {
                Tag = DeliveryOrderGeoState.NotGeocoded,
                Name = Localization.Localize("DeliveryOrderGeoState.NotGeocoded"),
                Filter = () =>
                {
                    DeliveryOrdersGrid.Request.Filter.Add("GeoState", FilterOperand.Operators.EqualTo, (int)DeliveryOrderGeoState.NotGeocoded);
                }
            });

            // Index 0 is the "all" entry, so at first no geo condition is set.
            GeoCombo.ItemsSource = list;
            GeoCombo.SelectedIndex = 0;
        }

        void MakeStates()
        {
            List<FilterContainer> list = new List<FilterContainer>();
            list.Add(new FilterContainer()
            {
                Tag = null,
                Name = Localization.Localize("DeliveryOrderState.AllStates"),
                Filter = () =>
                {
                    this.DeliveryOrdersGrid.Request.Filter.Remove("State");
                }
            });
            list.Add(new FilterContainer()
            {
                Tag = DeliveryOrderState.Created,
                Name = Localization.Localize("DeliveryOrderState.ReadyForPlanning"),
                Filter = () =>
                {
                    // The entry displayed as "ReadyForPlanning" filters on the Created state.
                    this.DeliveryOrdersGrid.Request.Filter.Add("State", FilterOperand.Operators.EqualTo, (int)DeliveryOrderState.Created);
                }
            });
            list.Add(new FilterContainer()
            {
                Tag = DeliveryOrderState.Cancelled,
                Name = Localization.Localize("DeliveryOrderState.Cancelled"),
                Filter = () =>
                {
                    this.DeliveryOrdersGrid.Request.Filter.Add("State", FilterOperand.Operators.EqualTo, (int)DeliveryOrderState.Cancelled);
                }
            });

            StateCombo.ItemsSource = list;
            StateCombo.SelectedItem = list[0];
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// The cast assumes an entry is selected. The filter is applied first and the update
        /// follows, so the reload sees the new condition.
        /// </summary>
        private void StateCombo_SelectionChanged(object sender, EventArgs e)
        {
            ((FilterContainer)StateCombo.SelectedItem).Filter();
            DeliveryOrdersGrid.UpdateFromBegin(null);
        }
        private void GeoCombo_SelectionChanged(object sender, EventArgs e)
        {
            ((FilterContainer)GeoCombo.SelectedItem).Filter();
            DeliveryOrdersGrid.UpdateFromBegin(null);
        }


        private void OpenPlanningButton_Click(object sender, EventArgs e)
        {
            // Copies the six date pickers into a new planning scope and shows the form on top of
            // this page.
            DeliveryPlanningForm2 form = new DeliveryPlanningForm2();
            form.ScopeInitialValue = new DeliveryPlanner.Scope();
            form.ScopeInitialValue.CreationDateFrom = CreatedDateFilter.Date;
            form.ScopeInitialValue.CreationDateTo = CreatedDateToFilter.Date;
            form.ScopeInitialValue.DepartureDateFrom = DepartureDateFromFilter.Date;
            form.ScopeInitialValue.DepartureDateTo = DepartureDateToFilter.Date;
            form.ScopeInitialValue.ArrivalDateFrom = ArrivalDateFromFilter.Date;
            form.ScopeInitialValue.ArrivalDateTo = ArrivalDateToFilter.Date;
            // This call comes after every date is assigned, because it works on the scope that has
            // just been filled.
            form.ScopeInitialValue.ChoosePlanningDate();
            Desktop.ShowOnTop(this, form);
        }

        private void DeliveryOrdersGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The event is marked handled before any early return, so no click goes on to other
            // handlers.
            e.Handled = true;
            if (!(e.OriginalSource is FrameworkElement))
                return;
            // Walks up from the clicked element to its grid cell. Clicks outside a cell give null
            // and are ignored.
            CellControl cell = DependencyObjectHelper.FindParentOfType<CellControl>(e.OriginalSource as FrameworkElement);
            if (cell == null)
                return;
            // The row data is cast to DeliveryOrderData, so the grid has to be bound to those
            // items.
            GetDeliveryOrdersExResponse.DeliveryOrderData order = (GetDeliveryOrdersExResponse.DeliveryOrderData)((CellControlBase)cell).Cell.Row.Data;
            // The position is taken relative to the root visual, so the popup offsets put the menu
            // at the pointer.
            Point offset = e.GetPosition(Application.Current.RootVisual);
            Popup.VerticalOffset = offset.Y;
            Popup.HorizontalOffset = offset.X;
            DeliveryOrderContextMenu control = new DeliveryOrderContextMenu();
            control.Order = (DeliveryOrderExRef)order.GuidDataRef;
            control.State = order.State;
            // The grid shows its waiting state while the menu's action runs and updates from the
            // beginning once the action completes.
            control.ExecutionStarted = () => 
            {
                DeliveryOrdersGrid.Waiting = true;
            };
            control.ExecutionCompleted = () =>
                {
                    DeliveryOrdersGrid.UpdateFromBegin(null);
                };

            // The callback given to AcceptPage.Set closes the shared popup.
            AcceptPage.Set(control, () =>
            {
                Popup.IsOpen = false;
            });
            
            Popup.Child = control;
            Popup.IsOpen = true;

        }

        private void DeliveryOrdersGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the down event handled lets the matching up event reach the handler above
            // instead of opening the default plugin menu.
            e.Handled = true;
        }
    }
}
