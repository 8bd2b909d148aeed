/*
 * Lets the user build an ordered list of stops, ask a routing service for a path through them and
 * show the result on a map. CurrentRoute is the single list that the buttons edit (add, delete,
 * reorder) and that UpdateRoute turns into a request. Each edit clears the map and refreshes the
 * list without sending a request. UpdateRoute is the only place that fills each stop's RoutePoint,
 * draws the track and markers and shows the time and distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Router;
using CALTADEX.GUI;
using CALTADEX.Maps;

namespace CALTADEX.Client
{
	public partial class Routing : Page
	{
		
		/// <summary>
		/// Stops in travel order. It is shown directly by the Route list and sent in this order.
		/// List&lt;T&gt; raises no change events, so the list view only updates through
		/// ShowRoutePoints.
		/// </summary>
		List<Point> CurrentRoute = new List<Point>();

		/// <summary>
		/// One stop, pairing the chosen address with the routing result for it. RoutePoint stays
		/// null until a successful UpdateRoute, and edits create new stops with it null.
		/// </summary>
		public class Point
		{
			AddressInfo address;
			RoutePoint routePoint;

			public AddressInfo Address { get { return address; } set { address = value; } }
			public RoutePoint RoutePoint { get { return routePoint; } set { routePoint = value; } }
		}

		public Routing()
		{
			InitializeComponent();
	

			// Устанавливаем источник маршрута
			Route.ItemsSource = CurrentRoute;
		}

		void UpdateRoute()
		{

			// Формируем запрос
			GetRouteRequest req = new GetRouteRequest();

			// Any state other than checked, including null, keeps the default mode. The mode is
			// read only here, when a route is requested.
			if (RouteModeFoot.IsChecked == true)
				req.FootRoute = true;

			// Only the address locations are sent. Previous RoutePoint results are ignored and
			// rebuilt from the response.
			foreach (Point p in CurrentRoute)
			{
				RoutePoint rp = new RoutePoint();
				rp.Location.CopyFrom(p.Address.Location);
				req.Route.Points.Add(rp);
			}

			// Выключаем виджеты
			foreach (var e in RouteCommands.Children)
				if (e is Control)
					(e as Control).IsEnabled = false;

			Route.IsEnabled = false;

			// The callback may run off the UI thread, so all UI work is marshalled through
			// Dispatcher.
			req.Send((GetRouteResponse Response, Exception Exception) =>
			{
				Dispatcher.BeginInvoke(() =>
				{
					
					// Включаем виджеты обратно
					foreach (var e in RouteCommands.Children)
						if (e is Control)
							(e as Control).IsEnabled = true;

					// The controls are re-enabled before the null check, so a failed request still
					// leaves the page usable and leaves the map and list as they were.
					Route.IsEnabled = true;


					if (Response == null)
						return;

					// Results are copied back by index. This relies on the response holding at
					// least CurrentRoute.Count points in the same order as they were sent.
					for (int i = 0; i < CurrentRoute.Count; i++)
						CurrentRoute[i].RoutePoint = Response.Route.Points[i];

					// Вывозим маршрут на карту
					DropRoute();

					MapTrack mt = new MapTrack();
					mt.ShowArrows = true;
					mt.Track = new Track();

					// The stops' tracks are concatenated into one track, so the map shows a single
					// continuous line.
					foreach (Point p in CurrentRoute)
							mt.Track.Points.AddRange(p.RoutePoint.Track);

					Map.AddObject(mt);

					// Добавляем маркеры точек
					foreach (Point p in CurrentRoute)
					{
						MarkerEx me = new MarkerEx();
						me.Coordinates.CopyFrom(p.Address.Location);
						me.Text = p.Address.Street + " " + p.Address.House;
						// A high ZIndex keeps the markers drawn above the track.
						me.ZIndex = 100;
						Map.AddObject(me);
					}


					Map.SetOptimalZoom();

					ShowRoutePoints();

					// Расчет продолжительности маршрута
					mt.Track.Calculate();

					// Example: a duration of 2 h 30.5 min gives hours = 2 and min = Ceiling(30.5)
					// = 31, shown as "2 ч 31 мин". A distance of 12345 gives "12.3 км" after
					// dividing by 1000.
					double hours = Math.Floor(mt.Track.Duration.TotalHours);
					double min = Math.Ceiling((mt.Track.Duration - TimeSpan.FromHours(hours)).TotalMinutes);

					System.Text.StringBuilder length = new System.Text.StringBuilder();
					length.Append(hours.ToString());
					length.Append(" ч ");
					length.Append(min.ToString());
					length.Append(" мин ");
					length.Append((mt.Track.Distance / 1000.0).ToString("N1"));
					length.Append(" км");

					ExecutionTime.Text = "(" + Response.ExecutionTime.TotalSeconds.ToString("N5") + ") сек" + "  " + "Маршрут: " + length;


				});

				

			});


		}

		private void ShowRoutePoints()
		{

			// Пересборка данных в таблице
			Route.ItemsSource = null;
			// Reassigning the same list instance would not count as a change, so the source is
			// first set to null to force the list to rebuild.
			Route.ItemsSource = CurrentRoute;

		}

		private void DropRoute()
		{
			// Removes the track and every marker, so a stale route never sits beside an edited
			// stop list.
			Map.DeleteAllObjects();
		}

		// Execute when the user navigates to this page.

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
		}


		private void Button_Click(object sender, RoutedEventArgs e)
		{

			FindAddressDialog NewAddressForm = new FindAddressDialog();

			// Nothing is added when the dialog ends with a null Address. Otherwise the new stop
			// goes to the end of the route.
			CALTADEX.GUI.Desktop.ShowModal(NewAddressForm, this, delegate ()
			{
				if (NewAddressForm.Address == null)
					return;

				Dispatcher.BeginInvoke(() =>
				{
							// Добивление
							CurrentRoute.Add(new Point() { Address = NewAddressForm.Address, RoutePoint = null });

							DropRoute();
							ShowRoutePoints();
				});
			
			});
		}




		private void UpdateButton_Click(object sender, RoutedEventArgs e)
		{

			UpdateRoute();
		}

		private void DeleteButton_Click(object sender, RoutedEventArgs e)
		{
			// The selection is copied first, then removed, so SelectedItems is not enumerated
			// while CurrentRoute changes.
			List<Point> toDelete = new List<Point>();

			foreach (object item in Route.SelectedItems)
			{
				Point p = (Point)item;
				toDelete.Add(p);
			}


			foreach (Point p in toDelete)
			{
				CurrentRoute.Remove(p);
			}

			DropRoute();
			ShowRoutePoints();
		}

		private void UpButton_Click(object sender, RoutedEventArgs e)
		{
			Point p = Route.SelectedItem as Point;
			if (p == null)
				return;

			int index = CurrentRoute.IndexOf(p);
			// The first stop cannot move up. Example: a stop at index 2 is removed and reinserted
			// at 1.
			if (index == 0)
				return;

			CurrentRoute.Remove(p);
			CurrentRoute.Insert(index - 1, p);
			DropRoute();
			ShowRoutePoints();
		}

		private void DownButton_Click(object sender, RoutedEventArgs e)
		{
			Point p = Route.SelectedItem as Point;
			if (p == null)
				return;

			int index = CurrentRoute.IndexOf(p);
			// The last stop cannot move down. Example: with 4 stops, index 1 is removed (leaving
			// 3) and inserted at 2.
			if (index == CurrentRoute.Count - 1)
				return;

			CurrentRoute.Remove(p);
			CurrentRoute.Insert(index + 1, p);

			DropRoute();
			ShowRoutePoints();
		}

		private void RouteModeAuto_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void RouteModeFoot_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void AddPointButton_Click(object sender, RoutedEventArgs e)
		{

			GetPointDialog NewPointForm = new GetPointDialog();

			CALTADEX.GUI.Desktop.ShowModal(NewPointForm, this, delegate ()
			{
				if (NewPointForm.PointLocation == null)
					return;

				Dispatcher.BeginInvoke(() =>
				{
							// Добивление
							CurrentRoute.Add(new Point() { Address = new AddressInfo() { Location = NewPointForm.PointLocation, Street = NewPointForm.PointLocation.ToString()}, RoutePoint = null });

							DropRoute();
							ShowRoutePoints();
				});

			});
		}
	}
}
