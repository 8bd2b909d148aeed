/*
 * Lets the hosting web page look up addresses and build a two-point route through scriptable
 * members. Script sets RawAddress and calls FindFrom or FindTo, which picks the side column for
 * the results grid and runs Find; the geocoder's matches fill the grid and become map markers.
 * Double-clicking a row copies that address into RawAddress, Lat and Lon, then calls the script
 * handler's FromSelected or ToSelected. MakeRoute builds a route from the From/To coordinates,
 * reports Duration and Distance through RouteUpdated, and SaveRoute stores it and calls
 * RouteSaved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CALTADEX.Geocoder;
using CALTADEX.Data;
using CALTADEX.GUI;
using CALTADEX.Maps;
using CALTADEX.Storage;
using System.Windows.Browser;

namespace CALTADEX.Client
{
	public partial class FindFromToAddressDialog : Page
	{
		/// <summary>
		/// Replaced by each FindFrom or FindTo call, so a double-click reports to the side that
		/// searched last.
		/// </summary>
		Action OnAddressSelected;

		public AddressInfo Address;

		public FindFromToAddressDialog()
		{
			InitializeComponent();
			// The grid, both side columns and the map start hidden; the Loaded handler decides
			// when the map appears.
			Results.Visibility = Visibility.Collapsed;
			LayoutRoot.ColumnDefinitions[ 0 ].Width = new GridLength( 0, GridUnitType.Pixel );
			LayoutRoot.ColumnDefinitions[ 2 ].Width = new GridLength( 0, GridUnitType.Pixel );
			Map.Visibility = Visibility.Collapsed;

			// Handlers are attached per row as it loads and removed as it unloads, so a reused
			// cell carries one handler at a time.
			this.Results.LoadingRow += ( Sender, Args ) =>
			{
				foreach ( DataGridColumn Column in this.Results.Columns )
				{
					var Cell = Column.GetCellContent( Args.Row );
					Cell.MouseLeftButtonDown += Row_MouseLeftButtonDown;
				}
			};

			this.Results.UnloadingRow += ( Sender, Args ) =>
			{
				foreach ( DataGridColumn Column in this.Results.Columns )
				{
					var Cell = Column.GetCellContent( Args.Row );
					// Cell content can be null when a row unloads, so those cells are skipped.
					if ( Cell != null )
					{
						Cell.MouseLeftButtonDown -= Row_MouseLeftButtonDown;
					}
				}
			};

			this.Loaded += ( sender, args ) =>
			{
				var RouteRef = new DeliveryRouteRef();

				if ( !Application.Current.IsRunningOutOfBrowser )
				{
					// Only read inside the browser. Out of browser the ref stays empty and the map
					// is shown without pre-caching. Inside, a missing or non-GUID "Id" in the
					// query string also leaves the ref empty.
					string IdText;
					Guid ParsedId;
					if ( HtmlPage.Document.QueryString.TryGetValue( "Id", out IdText ) && Guid.TryParse( IdText, out ParsedId ) )
					{
						RouteRef.Id = ParsedId;
					}
				}

				// With no route id the map shows at once; otherwise it appears only after the
				// route is pre-cached, and the callback is marshalled to the UI thread before
				// touching the map.
				if ( RouteRef.IsEmpty )
				{
					Map.Visibility = Visibility.Visible;
				}
				else StorageCache.Current.PreCache( this, RouteRef, () => Dispatcher.BeginInvoke( () =>
				{
					Map.Visibility = Visibility.Visible;
					// The route data is created before the editor is built around it, and the
					// mapper gets its editor before its map.
					RouteRef.CreateData();
					CurrentRouteEditor = new DeliveryRouteEditor( RouteRef );
					CurrentMapper = new DeliveryRouteMapper();
					CurrentMapper.Editor = CurrentRouteEditor;
					CurrentMapper.Map = Map;
					Map.SetOptimalZoom();
				} ) );
			};
		}

		void Row_MouseLeftButtonDown( object Sender, MouseButtonEventArgs Args )
		{
			// Only double-clicks act; single clicks are left to the grid's selection, which drives
			// the zoom.
			if ( MouseButtonHelper.IsDoubleClick( Sender, Args ) )
			{
				// OriginalSource is the element clicked inside the cell, so the code walks up to
				// its row to reach the bound AddressInfo.
				var Row = ( ( Args.OriginalSource as DependencyObject ).FindParentOfType<DataGridRow>() );
				if ( Row == null ) return;

				var Address = Row.DataContext as AddressInfo;
				if ( Address == null ) return;

				this.Address = Address;

				AcceptPage.Do( this );
				this.RawAddress = Address.Raw;
				this.Lat = Address.Location.Lat;
				this.Lon = Address.Location.Lon;
				// The check is on the script handler, which either selection callback
				// dereferences.
				if ( OnAddressSelectedHandler != null )
				{
					OnAddressSelected();
				}
			}
		}

		protected override void OnNavigatedTo( System.Windows.Navigation.NavigationEventArgs e )
		{
		}

		private void Results_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			// An empty addition, such as clearing the selection, zooms to all map objects;
			// otherwise the frame grows around each newly selected location, so two picks zoom to
			// enclose both.
			if ( e.AddedItems.Count == 0 )
			{
				this.Map.SetOptimalZoom();
			}
			else
			{
				var Frame = new GeoFrame();
				foreach ( AddressInfo Item in e.AddedItems )
				{
					Frame.AdjustByCoordinates( Item.Location );
				}
				this.Map.SetOptimalZoomByFrame( Frame );
			}
		}

		#region RawAddress

		[ScriptableMember]
		public string RawAddress { get; set; }

		[ScriptableMember]
		public double Lat { get; set; }

		[ScriptableMember]
		public double Lon { get; set; }

		[ScriptableMember]
		public dynamic OnAddressSelectedHandler { get; set; }

		#endregion

		[ScriptableMember]
		public void FindFrom()
		{
			this.Results.Visibility = Visibility.Collapsed;
			// The grid goes into column 0 with star width while column 2 collapses; FindTo mirrors
			// this with column 2.
			Grid.SetColumn( this.Results, 0 );
			this.LayoutRoot.ColumnDefinitions[ 0 ].Width = new GridLength( 1, GridUnitType.Star );
			this.LayoutRoot.ColumnDefinitions[ 2 ].Width = new GridLength( 0, GridUnitType.Pixel );

			this.OnAddressSelected = () =>
			{
				OnAddressSelectedHandler.FromSelected();
			};

			this.Find();
		}

		[ScriptableMember]
		public void FindTo()
		{
			this.Results.Visibility = Visibility.Collapsed;
			Grid.SetColumn( this.Results, 2 );
			this.LayoutRoot.ColumnDefinitions[ 2 ].Width = new GridLength( 1, GridUnitType.Star );
			this.LayoutRoot.ColumnDefinitions[ 0 ].Width = new GridLength( 0, GridUnitType.Pixel );

			this.OnAddressSelected = () =>
			{
				OnAddressSelectedHandler.ToSelected();
			};

			this.Find();
		}

		[ScriptableMember]
		public void ClearDialog()
		{
			this.Results.Visibility = Visibility.Collapsed;
			this.LayoutRoot.ColumnDefinitions[ 0 ].Width = new GridLength( 0, GridUnitType.Pixel );
			this.LayoutRoot.ColumnDefinitions[ 2 ].Width = new GridLength( 0, GridUnitType.Pixel );
			// The selection callback is kept, so a later double-click still reports to the last
			// side searched.
			this.Map.DeleteAllObjects();
		}

		#region Route

		DeliveryRouteEditor CurrentRouteEditor;
		DeliveryRouteMapper CurrentMapper;

		Guid _Id;

		[ScriptableMember]
		public double FromLat { get; set; }

		[ScriptableMember]
		public double FromLon { get; set; }

		[ScriptableMember]
		public double ToLat { get; set; }

		[ScriptableMember]
		public double ToLon { get; set; }

		[ScriptableMember]
		public double Duration { get; set; }

		[ScriptableMember]
		public double Distance { get; set; }

		/// <summary>
		/// Setting text that is not a GUID makes Guid.Parse throw, and _Id keeps its old value.
		/// </summary>
		[ScriptableMember]
		public string Id
		{
			get
			{
				return _Id.ToString();
			}
			set
			{
				_Id = Guid.Parse( value );
			}
		}

		[ScriptableMember]
		public void MakeRoute()
		{
			try
			{
				var RouteRef = new DeliveryRouteRef();
				RouteRef.Id = _Id;
				RouteRef.CreateData();
				// Clearing after CreateData leaves the planned route with just the two points
				// added below, From first.
				RouteRef.Obj.PlannedRoute.Clear();

				CurrentRouteEditor = new DeliveryRouteEditor( RouteRef );

				var Point1 = new PlannedRoutePoint();
				Point1.Location.Lat = FromLat;
				Point1.Location.Lon = FromLon;

				CurrentRouteEditor.AddToPlannedRoute( Point1 );

				var Point2 = new PlannedRoutePoint();
				Point2.Location.Lat = ToLat;
				Point2.Location.Lon = ToLon;

				CurrentRouteEditor.AddToPlannedRoute( Point2 );

				// The previous mapper is unbound from the map before a new one takes it over.
				if ( CurrentMapper != null )
				{
					CurrentMapper.Map = null;
				}
				CurrentMapper = new DeliveryRouteMapper();
				CurrentMapper.Editor = CurrentRouteEditor;
				CurrentMapper.Map = this.Map;

				CurrentRouteEditor.RecalcAllTracks( () =>
				{
					// Duration is in seconds, so a total time of 1 h 30 min becomes 5400.
					Duration = CurrentRouteEditor.TotalTime.TotalSeconds;
					Distance = CurrentRouteEditor.TotalDistance;
					OnAddressSelectedHandler.RouteUpdated();
				} );
			}
			catch ( Exception Exception )
			{
				// Any failure while building the route is shown in a message box, and RouteUpdated
				// is not called.
				MessageBox.Show( Exception.ToString() + Exception.StackTrace.ToString() );
			}
		}

		[ScriptableMember]
		public void SaveRoute()
		{
			// Nothing is saved until MakeRoute or a pre-cached route has created an editor.
			if ( CurrentRouteEditor == null ) return;

			StorageCache.Current.Save( CurrentRouteEditor.DR, ( Exception Exception ) =>
			{
				this.Dispatcher.BeginInvoke( () =>
				{
					// The save callback gets a null exception on success; either way it runs on
					// the UI thread.
					if ( Exception != null )
					{
						MessageBox.Show( Exception.ToString() );
						return;
					}

					OnAddressSelectedHandler.RouteSaved();
				} );
			} );
		}

		#endregion

		private void Find()
		{
			new FindAddressRequest()
			{
				AddressToFind =
				{
					Raw = this.RawAddress
				},
			}
			.Send( ( Response, Exception ) =>
			{
				this.Dispatcher.BeginInvoke( () =>
				{
					this.Results.Visibility = Visibility.Visible;
					// With no response the grid is emptied, but the markers from the previous
					// search stay on the map.
					if ( Response == null )
					{
						this.Results.ItemsSource = null;
						return;
					}

					this.Results.ItemsSource = Response.Result;

					// Markers are replaced on each search, one per match, labelled with its house
					// value.
					this.Map.DeleteAllObjects();
					foreach ( var At in Response.Result )
					{
						var Marker = new MarkerEx();
						Marker.Text = At.House;
						Marker.Coordinates.CopyFrom( At.Location );
						this.Map.AddObject( Marker );
					}

					this.Map.SetOptimalZoom();
					
					this.Results.Focus();
				} );
			} );
		}
	}
}
