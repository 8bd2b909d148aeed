/*
 * Tests routing on a map. Double-clicks place From and To markers, and once both are set, Update
 * sends a route request and draws the result with its duration and distance. While the request
 * runs, Update disables the page's controls and restores them in the response callback on the UI
 * thread. Another button loads a point list from a text file and draws it as a track.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CALTADEX.Maps;
using CALTADEX.Data;
using CALTADEX.GUI;
using System.IO;
using System.Windows.Resources;

namespace CALTADEX.Client
{
	public partial class RouterTest:Page
	{
		public RouterTest()
		{
			InitializeComponent();

			this.Loaded+=RouterTest_Loaded;

			Map.OnLocationDblClick+=delegate(MapControl Loc,GeoPoint Point)
			{
				// The first double-click fills MarkerFrom while its coordinates are empty; every
				// later one overwrites MarkerTo and reroutes.
				if(MarkerFrom.Coordinates.IsEmpty)
				{
					MarkerFrom.Coordinates.CopyFrom(Point);
					Update();
				}
				else
				{
					MarkerTo.Coordinates.CopyFrom(Point);
					Update();
				}
			};
		}
		
		void RouterTest_Loaded(object sender, RoutedEventArgs e)
		{
			Update();
		}
		
		#region Base.Overrides

		protected override void OnNavigatedTo(NavigationEventArgs e) 
		{
		}

		#endregion
		 
		void Button_Click(object sender, RoutedEventArgs e)
		{
			// Both markers are zeroed, then Update redraws with whichever markers still report
			// non-empty coordinates.
			MarkerFrom.Coordinates.Lat=0;
			MarkerFrom.Coordinates.Lon=0;
			MarkerTo.Coordinates.Lat=0;
			MarkerTo.Coordinates.Lon=0;
			Update();
		}

		MarkerEx
			MarkerFrom=new MarkerEx(),
			MarkerTo=new MarkerEx();

		MapTrack Track=new MapTrack();

		void Update()
		{
			FromPoint.Text=MarkerFrom.Coordinates.ToString();
			ToPoint.Text=MarkerTo.Coordinates.ToString();

			MarkerFrom.Text="From";
			MarkerTo.Text="To";

			// The map is cleared on every call, so a track loaded from file or a previous route
			// disappears.
			Map.DeleteAllObjects();

			if(!MarkerFrom.Coordinates.IsEmpty)
				Map.AddObject(MarkerFrom);
			if(!MarkerTo.Coordinates.IsEmpty)
				Map.AddObject(MarkerTo);

			// A route is requested only when both markers are set; otherwise only the marker that
			// is set is shown.
			if(MarkerFrom.Coordinates.IsEmpty || MarkerTo.Coordinates.IsEmpty)
				return;

			ProgressPage.BeginLoading(this,"Routing...");

			Router.GetRouteRequest GR=new Router.GetRouteRequest();
			GR.StartTime=RouteStartTime.Time;
			
			Router.RoutePoint RP=new Router.RoutePoint();
			RP.Location.CopyFrom(MarkerFrom.Coordinates);
			GR.Route.Points.Add(RP);
			
			RP=new Router.RoutePoint();
			RP.Location.CopyFrom(MarkerTo.Coordinates);
			GR.Route.Points.Add(RP);

					// Only direct Control children of LayoutRoot are disabled until the response
					// arrives.
					foreach(UIElement E in LayoutRoot.Children)
						if(E is Control)
							(E as Control).IsEnabled=false;

					GR.Send(delegate(Router.GetRouteResponse Response,Exception Exception)
					{
						Dispatcher.BeginInvoke(delegate()
						{
							ProgressPage.EndLoading(this);

							foreach(UIElement E in LayoutRoot.Children)
								if(E is Control)
									(E as Control).IsEnabled=true;

							// A null response leaves the controls re-enabled and only the markers
							// on the map; Exception is not shown.
							if(Response==null)
								return;

							Track.ShowArrows=true;
							Track.Track=new CALTADEX.Data.Track();

							foreach(CALTADEX.Router.RoutePoint P in Response.Route.Points)
							{
								// A point without its own Track adds just its location; any other
								// appends its whole Track.
								if(P.Track.Count==0)
									Track.Track.Points.Add(new TrackPoint(){Lat=P.Location.Lat,Lon=P.Location.Lon});
								else
									Track.Track.Points.AddRange(P.Track);
							}
							
							Map.DeleteAllObjects();
							Map.AddObject(Track);
							Map.AddObject(MarkerFrom);
							Map.AddObject(MarkerTo);

							Track.Track.Calculate();

							// Hours are floored and the remaining minutes rounded up, so 2 h 30
							// min 20 s shows as 2 and 31; Distance is divided by 1000 with one
							// decimal, so 12345 shows as 12.3.
							double Hours=Math.Floor(Track.Track.Duration.TotalHours);
							double Minutes=Math.Ceiling((Track.Track.Duration-TimeSpan.FromHours(Hours)).TotalMinutes);

							System.Text.StringBuilder sb=new System.Text.StringBuilder();
							sb.Append(Hours.ToString());
							sb.Append(" ч ");
							sb.Append(Minutes.ToString());
							sb.Append(" мин ");
							sb.Append((Track.Track.Distance/1000d).ToString("N1"));
							sb.Append(" км");

							ExecutionTime.Text="("+Response.ExecutionTime.TotalSeconds.ToString("N5")+") сек "+
								" Маршрут: "+sb.ToString();
						});
					});
		}
		
		void Button_Click_1(object sender,RoutedEventArgs e)
		{
			// This local Track hides the Track field, so the loaded track is separate from the
			// routed one and stays on the map until the next Update clears it.
			MapTrack Track=null;
			OpenFileDialog of=new OpenFileDialog();
			of.Filter="txt|*.txt";

			if(of.ShowDialog()==false)
				return;

			StreamReader sr=of.File.OpenText();

			Track=new MapTrack();
			Track.Track=new CALTADEX.Data.Track();

			while(true)
			{
				String S=sr.ReadLine();
				if(S==null)
					break;
				
				// A line starting with + ends reading and one starting with = is skipped; any
				// other is split on single spaces, with field 1 as latitude and field 2 as
				// longitude, parsed in the current culture.
				if(S.StartsWith("+"))
					break;
					
				if(S.StartsWith("="))
					continue;
				
				String[] P=S.Split(' ');
				
				var TP=new TrackPoint();
				TP.Lat=Convert.ToDouble(P[1]);
				TP.Lon=Convert.ToDouble(P[2]);
				
				Track.Track.Points.Add(TP);
			}

			Map.AddObject(Track);
		}

		void Button_Click_2(object sender,RoutedEventArgs e)
		{
			// Reruns the route with the current markers, for example after RouteStartTime changes.
			Update();
		}
	}
}
