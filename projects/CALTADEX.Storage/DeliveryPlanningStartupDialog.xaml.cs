/*
 * A start page for delivery planning that shows order counts for the chosen date filters and lets
 * the user begin planning. A change to any of the six filter dates, the page loading, or
 * navigation to the page calls DateChanged. DateChanged sets whether the start button is enabled
 * and sends a statistics request. The reply is moved onto the UI thread, where the three count
 * strings are filled and the data context is reset so the bindings reread them. Clicking a count
 * opens the order list on top, prefiltered to match that count, and the start button accepts the
 * page.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CALTADEX.GUI;
using CALTADEX.Storage;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
	public partial class DeliveryPlanningStartupDialog : Page
	{
		/// <summary>
		/// The class raises no change notifications, so these counts reach the screen only through
		/// the DataContext reset in DateChanged.
		/// </summary>
		public string TotalOrders { get; set; }
		public string GeocodedOrders { get; set; }
		public string NotGeocodedOrders { get; set; }

		public DeliveryPlanningStartupDialog()
		{
			InitializeComponent();
			CreatedFromDate.DateChanged += DateChanged;
			CreatedToDate.DateChanged += DateChanged;
			DepartureFromDate.DateChanged += DateChanged;
			DepartureToDate.DateChanged += DateChanged;
			ArrivalFromDate.DateChanged += DateChanged;
			ArrivalToDate.DateChanged += DateChanged;
			this.Loaded += DeliveryPlanningStartupDialog_Loaded;
			NavigationPageHelper.SetOnNavigatedTo(this, () => { DateChanged(); });
		}

		private void DeliveryPlanningStartupDialog_Loaded(object sender, RoutedEventArgs e)
		{
			this.DataContext = this;
			DateChanged();
		}

		private void DateChanged()
		{
			// DateTime.MinValue means a date is unset. Planning can start only when at least one
			// "from" date and the planning date are set; "to" dates alone do not count. Example:
			// only ArrivalFromDate and PlanningDate set enables the button.
			bool any = false;
			if (CreatedFromDate.Date != DateTime.MinValue)
				any = true;
			if (DepartureFromDate.Date != DateTime.MinValue)
				any = true;
			if (ArrivalFromDate.Date != DateTime.MinValue)
				any = true;

			StartButton.IsEnabled = any && PlanningDate.Date != DateTime.MinValue;

			// Every filter change sends a new statistics request; the box stays waiting until a
			// reply arrives.
			OrdersBox.Waiting = true;
			new GetPlanningOrdersStatistics()
			{
				// Unset dates are sent as DateTime.MinValue, the same value used above to mean
				// empty.
				APIKey = StorageCache.Current.APIKey,
				CreationDateFrom = CreatedFromDate.Date,
				CreationDateTo = CreatedToDate.Date,
				DepartureDateFrom = DepartureFromDate.Date,
				DepartureDateTo = DepartureToDate.Date,
				ArrivalDateFrom = ArrivalFromDate.Date,
				ArrivalDateTo = ArrivalToDate.Date,
			}.Send((Response, Exception) =>
			{
				// The reply callback is not assumed to run on the UI thread, so all control and
				// property updates go through the dispatcher.
				this.Dispatcher.BeginInvoke(() =>
				{
					// On failure the request is not resent here; the next filter change or
					// navigation to the page sends it again.
					if (Exception != null)
					{
						OrdersBox.Waiting = false;
						return;
					}
					TotalOrders = Response.TotalOrders.ToString();
					GeocodedOrders = Response.GeocodedOrders.ToString();
					NotGeocodedOrders = Response.NotGeocodedOrders.ToString();
					// Setting null first makes the bindings reread the count properties, because
					// assigning the same object again would not update them.
					this.DataContext = null;
					this.DataContext = this;
					OrdersBox.Waiting = false;
				});
			});
		}

		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
		}

		/// <summary>
		/// Each count link opens the order list with only the created-from date and the
		/// not-delivered state carried over; departure, arrival and created-to dates are not passed
		/// on.
		/// </summary>
		private void TotalOrdersText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var Page = new DeliveryOrdersEx()
			{
				CreatedFromFilterInitialValue = CreatedFromDate.Date,
				StateFilterInitialValue = DeliveryOrderState.NotDelivered,
			};
			Desktop.ShowOnTop(this, Page);
		}

		private void GeocodedOrdersText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Same as the total, narrowed to geocoded orders.
			var Page = new DeliveryOrdersEx()
			{
				CreatedFromFilterInitialValue = CreatedFromDate.Date,
				StateFilterInitialValue = DeliveryOrderState.NotDelivered,
				GeoStateFilterInitialValue = DeliveryOrderGeoState.Geocoded,
			};
			Desktop.ShowOnTop(this, Page);
		}

		private void NotGeocodedOrdersText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Same as the total, narrowed to orders not yet geocoded.
			var Page = new DeliveryOrdersEx()
			{
				CreatedFromFilterInitialValue = CreatedFromDate.Date,
				StateFilterInitialValue = DeliveryOrderState.NotDelivered,
				GeoStateFilterInitialValue = DeliveryOrderGeoState.NotGeocoded,
			};
			Desktop.ShowOnTop(this, Page);
		}

		private void StartButton_Click_1(object sender, EventArgs e)
		{
			AcceptPage.Do(this);
		}
	}
}
