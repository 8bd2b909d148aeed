/*
 * Hosts a delivery planner on a page and reloads its data for a chosen scope. On load it shows a
 * startup dialog of date ranges. Confirming the dialog builds a DeliveryPlanner.Scope, and
 * StartPlanning loads it through the planner while a progress page is shown. The page remembers
 * the last scope in LastScope, so a queue fault, a finished optimization form or the deletion of
 * all routes can load the same scope again. The planner serves as DataContext and sends its
 * requests through the page's StorageQueue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Linq;
using CALTADEX.Maps;
using CALTADEX.GUI;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public partial class DeliveryPlanningForm2 : Page
    {
        public DeliveryPlanningForm2()
        {
            // Planner comes from its field initializer, which runs before this constructor body,
            // so it is non-null here, and setting DataContext before InitializeComponent lets the
            // markup's bindings resolve against it from the start.
            DataContext = Planner;
            InitializeComponent();

            // The queue reports its exceptions on this page, and the planner is handed the same
            // queue so that its requests go through it.
            ServerQueue.ExceptionsPanel = this;
            Planner.ServerQueue = ServerQueue;

            // On a queue fault the planner is emptied and the scope from the most recent
            // StartPlanning call is loaded again.
            ServerQueue.OnFault = (Exception) => 
            { 
                Planner.Clear();
                StartPlanning(LastScope); //Repeat loading if any exception has been occured
            };

            PlanningDate.SelectedDate = new DateTime(2012, 6, 7);

            // Each Loaded event opens the startup dialog, so the user chooses a scope before
            // anything is loaded.
            Loaded += new RoutedEventHandler(DeliveryPlanningForm2_Loaded);
        }

        public DeliveryPlanner Planner = new DeliveryPlanner();
        private StorageQueue ServerQueue = new StorageQueue();

        public DateTime PlanningDateInitialValue; //Planning date by default
        public DeliveryPlanner.Scope ScopeInitialValue;
        /// <summary>
        /// Set on every StartPlanning call and reused by every reload path: the fault handler, both
        /// optimization buttons and route deletion.
        /// </summary>
        private DeliveryPlanner.Scope LastScope;

        private void StartPlanning(DeliveryPlanner.Scope Scope)
        {
            // Stored before the queued work runs, so a reload that fires while this load is still
            // running or has failed repeats this scope.
            LastScope = Scope;
            // BeginInvoke queues the work on the UI thread, where the progress page and the map
            // are touched.
            Dispatcher.BeginInvoke(() =>
            {
                ProgressPage.BeginLoading(this, Localization.Localize("Loading"));
                Planner.SetPeriod(Scope, (Exception) =>
                {
                    // A failed load closes the progress page and shows the startup dialog again,
                    // filled with the same scope, so the user decides whether to load it again.
                    if (Exception != null)
                    {
                        ProgressPage.EndLoading(this);
                        ScopeInitialValue = Scope;
                        // Calls the Loaded handler directly to reopen the dialog, which reads the
                        // ScopeInitialValue set just above.
                        DeliveryPlanningForm2_Loaded(this, null);
                    }
                    else
                    {
                        ProgressPage.EndLoading(this);
                        // Only a successful load fits the map zoom to the loaded objects.
                        Map.SetOptimalZoom();
                    }


                }, (Part, Progress, Total) =>
                        {
                            // Each progress report forwards the part, the current count and the
                            // total to the progress page.
                            ProgressPage.SetProgress(this, Part, Localization.Localize("From"), Progress, Total);
                        });
            });
		}
		
        private void DeliveryPlanningForm2_Loaded(object sender, RoutedEventArgs e)
        {
            var STD = new DeliveryPlanningStartupDialog();
            // When no initial scope is set, the dialog keeps its own default dates.
            if (ScopeInitialValue != null)
            {
                STD.CreatedFromDate.Date = ScopeInitialValue.CreationDateFrom;
                STD.CreatedToDate.Date = ScopeInitialValue.CreationDateTo;
                STD.DepartureFromDate.Date = ScopeInitialValue.DepartureDateFrom;
                STD.DepartureToDate.Date = ScopeInitialValue.DepartureDateTo;
                STD.ArrivalFromDate.Date = ScopeInitialValue.ArrivalDateFrom;
                STD.ArrivalToDate.Date = ScopeInitialValue.ArrivalDateTo;
                STD.PlanningDate.Date = ScopeInitialValue.PlanningDate;
            }
            AcceptPage.Set(STD, ()=>
                {
                });
            // The callback copies the dialog's seven dates into a new scope and loads it.
            this.ShowModalOnPage(STD, 
                () =>
                {
                    StartPlanning(new DeliveryPlanner.Scope()
                    {
                        CreationDateFrom = STD.CreatedFromDate.Date,
                        CreationDateTo = STD.CreatedToDate.Date,
                        DepartureDateFrom = STD.DepartureFromDate.Date,
                        DepartureDateTo = STD.DepartureToDate.Date,
                        ArrivalDateFrom = STD.ArrivalFromDate.Date,
                        ArrivalDateTo = STD.ArrivalToDate.Date,
                        PlanningDate = STD.PlanningDate.Date,
                    });
                });
        }

        #region Main methods

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
        #endregion

        #region UI events

        private void PlanningDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of the planning date enables the begin button.
            BeginPlanningButton.IsEnabled = true;
        }

        private void BeginPlanningButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Orders_OnPrimaryAddressClick(object sender, DeliveryPlanningOrders.PrimaryAddressClickEventArgs e)
        {
            // Passes the order whose primary address was clicked to the map.
            Map.ShowOrder(e.Order);
        }
		
		#endregion

        /// <summary>
        /// Opens the optimization form on the same planner, and reloads the last scope only if the
        /// form reports NeedReload when it closes.
        /// </summary>
        private void OptimizationStartButton_Click_1(object sender, EventArgs e)
        {
            var OptForm = new OptimizationDebugForm();
            OptForm.Planner = Planner;
            this.ShowModalOnPage(OptForm, () =>
                {
                    if (OptForm.NeedReload)
                    {
                        StartPlanning(LastScope);
                    }
                });
        }

        private void Map_Loaded_1(object sender, RoutedEventArgs e)
        {
        }

        private void DeleteAllRoutesButton_Click_1(object sender, EventArgs e)
        {
            // After the planner deletes all routes, the last scope is loaded again so the page
            // shows the change.
            Planner.DeleteAllRoutes(this, ()=>
            {
                StartPlanning(LastScope);
            });
        }

        /// <summary>
        /// Works like the other optimization button, but sets OptimizeRoutes on the form before
        /// showing it.
        /// </summary>
        private void RoutesOptimizationStartButton_Click_1(object sender, EventArgs e)
        {
            var OptForm = new OptimizationDebugForm();
            OptForm.Planner = Planner;
            OptForm.OptimizeRoutes = true;
            this.ShowModalOnPage(OptForm, () =>
            {
                if (OptForm.NeedReload)
                {
                    StartPlanning(LastScope);
                }
            });
        }

    }
}
