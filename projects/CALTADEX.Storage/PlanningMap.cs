/*
 * Keeps a replayable model of delivery-planning solutions built from optimizer messages, draws it
 * on a map and saves its fixed routes. PlanningState either creates or copies a PlanningSolution,
 * or passes a message on to that solution's ApplyMessage. ApplyMessage adds and removes orders on
 * PlanningRoutes, turns routes into FixedRoutes and tracks the active route and order.
 * PlanningOrder.Route is a back link kept in step with each route's Orders dictionary, and the
 * clone methods rebuild it by order id. ShowOnMap turns a solution into PlanningMarker circles,
 * and SaveRoutes writes the fixed routes one after another through asynchronous callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CALTADEX.Data;
using CALTADEX.Maps;
using CALTADEX.Optimizer;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
	/// <summary>
	/// One map circle, in one of three forms: an order (Order set), the centre of a collapsed route
	/// (Route set), or an order of a fixed route (Order and FRoute set). State supplies the active
	/// route and order, which decide sizes.
	/// </summary>
	public class PlanningMarker : IMapObject
	{
		public FixedRoute FRoute;
		public PlanningRoute Route;
		public PlanningOrder Order;
		public PlanningSolution State;
		/// <summary>
		/// Route markers sit at the route's Center and all others at the order's location, so Order
		/// must be set whenever Route is null.
		/// </summary>
		GeoPoint Location
		{
			get
			{
				if( Route == null)
					return Order.Order.Location;
				else
					return Route.Center;
			}
		}
		public PlanningMarker()
		{
		}

		bool _AlwaysVisible;
		/// <summary>
		/// The setter only asks the map to refresh once SetMap has attached one; before that the
		/// value is just stored.
		/// </summary>
		public bool AlwaysVisible { 
			get { return _AlwaysVisible; }
			set
			{
				_AlwaysVisible = value;
				if (Map != null)
					Map.UpdateObject(this);
			}
		}

		public bool Visible { get { return true; } }
		int _ZIndex;
		public int ZIndex { get { return _ZIndex; } set { _ZIndex = value; } }

		MapControl Map;
		public void SetMap(MapControl Map)
		{
			this.Map = Map;
		}

		/// <summary>
		/// Measures the ellipse with unbounded space so DesiredSize is known, then shifts it so its
		/// centre falls on the projected point. Example: point (100.7, 50) with an 8-pixel circle
		/// gives X = 100 - 4 = 96 and Y = 46, since the cast truncates before the half size is
		/// subtracted.
		/// </summary>
		public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
		{
			MarkerProjection res = new MarkerProjection(this);
			res.Element.Measure(new Size(double.MaxValue, double.MaxValue));
			Point P = MapProjection.GeoToScreen(Location);
			res.Element.RenderTransform = new TranslateTransform { X = (int)P.X - res.Element.DesiredSize.Width / 2, Y = (int)P.Y - res.Element.DesiredSize.Height / 2 };
			return res;
		}

		class MarkerProjection : ProjectionOnMap
		{
			public PlanningMarker Owner;
			public MarkerProjection(PlanningMarker Owner)
			{
				this.Owner = Owner;
				Double R = 8;
				Brush Brush = null;
				// R is the diameter in pixels. Route markers are green, 20. Orders with no live
				// route and no fixed route are blue at 8, or red at 10 when isolated. Fixed-route
				// orders take that route's colour at 20. Orders on a live route take its colour,
				// at 10 on the active route and 8 otherwise. The active order then gets 16 in
				// every order case.
				if( Owner.Route == null)
				{
					if( Owner.Order.Route == null)
					{
						if (Owner.FRoute == null)
						{
							if (Owner.Order.IsIsolated)
							{
								Brush = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
								R = 10;
							}
							else
								Brush = new SolidColorBrush(Color.FromArgb(0xFF, 0, 0, 0xFF));
						}
						else
						{
							Brush = new SolidColorBrush(Owner.FRoute.MarkerColor);
							R = 20;
						}
					}
					else
					{
						Brush = new SolidColorBrush(Owner.Order.Route.MarkerColor);
						if( Owner.Order.Route == Owner.State.ActiveRoute)
							R = 10;
					}
					if( Owner.Order == Owner.State.ActiveOrder)
						R = 16;
				}
				else
				{
					R = 20;
					Brush = new SolidColorBrush(Color.FromArgb(0xFF, 0, 0xFF, 0));
				}

				Element = new System.Windows.Shapes.Ellipse()
				{
					Width = R,
					Height = R,
					Fill = Brush,
					Stroke = new SolidColorBrush(Colors.White),
					StrokeThickness = 1
				};
			}
		}
		/// <summary>
		/// Widens the zoom frame so it takes in this marker's Location.
		/// </summary>
		public void AdjustOptimalZoomFrame(GeoFrame OptimalZoomFrame)
		{
			OptimalZoomFrame.AdjustByCoordinates(Location);
		}

		public void OnRemovingFromMap()
		{
		}

		public void OpenEditForm()
		{
		}
	}

	/// <summary>
	/// Route points to the live route that holds this order. It is null when the order is
	/// unassigned, sits on a disabled route, or has been fixed.
	/// </summary>
	public class PlanningOrder
	{
		public long Id;
		public TSPOrder Order;

		public bool IsFixed;
		public bool IsIsolated;

		public PlanningRoute Route;

		/// <summary>
		/// Route is not copied. PlanningRoute.Clone sets it on the copy, so a cloned order on its
		/// own reads as unassigned.
		/// </summary>
		public PlanningOrder Clone()
		{
			return new PlanningOrder
				{
					Id = Id,
					Order = Order,
					IsFixed = IsFixed,
					IsIsolated = IsIsolated
				};
		}
	}

	public class PlanningRoute
	{
		public long Id;
		public bool Disabled = false;

		public Color MarkerColor;

		public double TotalDistance;
		public DateTime Departure;

		/// <summary>
		/// Keyed by order id. Center matters only after CollapseToCenter has emptied the route.
		/// </summary>
		public Dictionary<long, PlanningOrder> Orders = new Dictionary<long, PlanningOrder>();
		public GeoPoint Center = new GeoPoint();

		/// <summary>
		/// Only the latest change is recorded, for Rollback. Each AddOrders or RemoveOrders sets
		/// one list and clears the other, and keeps the caller's list object itself.
		/// </summary>
		public List<long> LastAddedOrders;
		public List<long> LastRemovedOrders;

		/// <summary>
		/// Throws when an order already belongs to a route. Orders earlier in the list stay linked
		/// and added, and LastAddedOrders is already set. An id missing from State.Orders throws
		/// from the dictionary indexer.
		/// </summary>
		public void AddOrders(PlanningSolution State, List<long> OrdersId)
		{
			LastRemovedOrders = null;
			LastAddedOrders = OrdersId;
			foreach (var i in OrdersId)
			{
				PlanningOrder Ord = State.Orders[i];
				if (Ord.Route != null)
					throw new Exception("Duplicate order!");
				Ord.Route = this;
				Orders.Add(i, Ord);
			}
		}
		/// <summary>
		/// The back link is cleared even if the order was not in this route; Dictionary.Remove on a
		/// missing key just returns false.
		/// </summary>
		public void RemoveOrders(PlanningSolution State, List<long> OrdersId)
		{
			LastAddedOrders = null;
			LastRemovedOrders = OrdersId;
			foreach (var i in OrdersId)
			{
				PlanningOrder Ord = State.Orders[i];
				Ord.Route = null;
				Orders.Remove(i);
			}
		}
		/// <summary>
		/// Marks every order fixed and unlinks it but leaves the dictionary as is. FixRoute then
		/// drops this route from the solution.
		/// </summary>
		public void Fix()
		{
			foreach (var Ord in Orders.Values)
			{
				Ord.Route = null;
				Ord.IsFixed = true;
			}
		}

		/// <summary>
		/// Reverses whichever list is set. After AddOrders([5, 6]), orders 5 and 6 are unlinked and
		/// removed; after RemoveOrders([7]), order 7 is relinked and re-added.
		/// </summary>
		public void Rollback(PlanningSolution State)
		{
			if (LastAddedOrders != null)
			{
				foreach (var i in LastAddedOrders)
				{
					long OrId = i;
					PlanningOrder Ord = State.Orders[OrId];
					Ord.Route = null;
					Orders.Remove(OrId);
				}
			}
			if (LastRemovedOrders != null)
			{
				foreach (var i in LastRemovedOrders)
				{
					long OrId = i;
					PlanningOrder Ord = State.Orders[OrId];
					Ord.Route = this;
					Orders.Add(OrId, Ord);
				}
			}
		}

		/// <summary>
		/// Stores the centre, then unlinks and drops all orders. ShowOnMap draws an empty route
		/// with a set centre as a single green marker.
		/// </summary>
		public void CollapseToCenter(CollapseRouteToCenter Msg)
		{
			Center.Lat = Msg.Lat;
			Center.Lon = Msg.Lon;
			foreach (PlanningOrder Ord in Orders.Values)
				Ord.Route = null;
			Orders.Clear();
		}

		/// <summary>
		/// Unlinks orders before the solution drops the route, so they show as unassigned.
		/// </summary>
		public void Delete()
		{
			foreach (PlanningOrder Ord in Orders.Values)
				Ord.Route = null;
			Orders.Clear();
		}

		/// <summary>
		/// Finds orders in NewState by id, so NewState.Orders must be filled first. The back link
		/// is set only for enabled routes, matching the state DisableRoute leaves. The Last lists
		/// are copied into new lists so the two routes share none.
		/// </summary>
		public PlanningRoute Clone(PlanningSolution NewState)
		{
			PlanningRoute res = new PlanningRoute();
			res.Id = Id;
			res.Disabled = Disabled;
			res.MarkerColor = MarkerColor;
			res.Center.CopyFrom(Center);
			res.TotalDistance = TotalDistance;
			res.Departure = Departure;
			foreach (var i in Orders.Keys)
			{
				PlanningOrder NewOrd = NewState.Orders[i];
				if (!Disabled)
				{
					if (NewOrd.Route != null)
						throw new Exception("Duplicate order!");
					NewOrd.Route = res;
				}
				res.Orders.Add(i, NewOrd);
			}
			if (LastAddedOrders != null)
			{
				res.LastAddedOrders = new List<long>();
				res.LastAddedOrders.AddRange(LastAddedOrders);
			}
			else
				res.LastAddedOrders = null;
			if (LastRemovedOrders != null)
			{
				res.LastRemovedOrders = new List<long>();
				res.LastRemovedOrders.AddRange(LastRemovedOrders);
			}
			else
				res.LastRemovedOrders = null;
			return res;
		}


	}

	/// <summary>
	/// A frozen route, holding its orders in the sequence given by the FixRoute message, plus the
	/// start time and vehicle used when saving.
	/// </summary>
	public class FixedRoute
	{
		public long Id;
		public Color MarkerColor;

		public DateTime StartTime;
		public Guid VehicleId;
		public List<PlanningOrder> Orders = new List<PlanningOrder>();

		/// <summary>
		/// Rebinds to the new state's order objects by Id, which must already exist there.
		/// </summary>
		public FixedRoute Clone(PlanningSolution NewState)
		{
			FixedRoute res = new FixedRoute();
			res.Id = Id;
			res.MarkerColor = MarkerColor;

			res.StartTime = StartTime;
			res.VehicleId = VehicleId;
			foreach (var i in Orders)
				res.Orders.Add(NewState.Orders[i.Id]);
			return res;
		}
	}

	public class PlanningState
	{
		public TSPStatement Statement;
		public Dictionary<long, PlanningSolution> Solutions = new Dictionary<long, PlanningSolution>();

		/// <summary>
		/// NewSolution adds an empty solution that shares Statement; Add throws if the id exists.
		/// CopySolution creates or overwrites the target with a deep copy of the source. Any other
		/// message goes to the solution with SolutionId, which must exist.
		/// </summary>
		public void ApplyMessage(OptMessage Msg)
		{
			if (Msg is NewSolution)
			{
				PlanningSolution Instance = new PlanningSolution();
				Instance.Statement = Statement;
				Instance.Id = Msg.SolutionId;
				Solutions.Add(Instance.Id, Instance);
			}
			else if (Msg is CopySolution)
			{
				var Mes = Msg as CopySolution;
				Solutions[Msg.SolutionId] = Solutions[Mes.SourceId].Clone();
			}
			else
			{
				Solutions[Msg.SolutionId].ApplyMessage(Msg);
			}
		}

		public PlanningState Clone()
		{
			PlanningState NewState = new PlanningState();
			NewState.Statement = Statement;
			foreach (KeyValuePair<long, PlanningSolution> i in Solutions)
				NewState.Solutions.Add(i.Key, i.Value.Clone());
			return NewState;
		}

		/// <summary>
		/// Messages for unknown solutions are ignored.
		/// </summary>
		public void ShowOnMap(OptMessage Msg, MapControl Map, bool ShowFixed)
		{
			if (!Solutions.ContainsKey(Msg.SolutionId))
				return;
			Solutions[Msg.SolutionId].ShowOnMap(Map, ShowFixed);
		}

		public void SaveRoutes(DeliveryPlanner Planner, Page Panel, Action<Exception> OnComplete)
		{
			// Only the first solution that holds fixed routes is saved; if none has any,
			// completion is reported at once.
			foreach(PlanningSolution Sol in Solutions.Values)
				if (Sol.FixedRoutes.Count > 0)
				{
					Sol.SaveRoutes(Planner, Panel, OnComplete);
					return;
				}
			OnComplete(null);
		}
	}

	public class PlanningSolution
	{
		public long Id;
		public TSPStatement Statement;
		public Dictionary<long, PlanningRoute> Routes = new Dictionary<long, PlanningRoute>();
		public Dictionary<long, PlanningOrder> Orders = new Dictionary<long, PlanningOrder>();
		public List<FixedRoute> FixedRoutes = new List<FixedRoute>();

		/// <summary>
		/// Set by most messages to the item they touched, and cleared by others; used to size
		/// markers.
		/// </summary>
		public PlanningOrder ActiveOrder;
		public PlanningRoute ActiveRoute;

		static List<Color> RouteColors;
		static int RouteColorIndex = 0;
		/// <summary>
		/// The palette is built once and shared by every solution. Each channel takes 255, 235,
		/// down to 55, which is 11 values because the loop stops at 35. That gives 11 × 11 × 11 =
		/// 1331 opaque colours, ordered by the XOR of the channels. The index wraps to 0 after the
		/// last, so colours repeat after 1331 routes.
		/// </summary>
		static Color GetNextRouteColor()
		{
			if (RouteColors == null)
			{
				RouteColors = new List<Color>();
				List<Color> TempCols = new List<Color>();
				byte Limit = 0xff;
				byte Down = 50, Step = 20;
				for (byte R = Limit; R > Down; R -= Step)
					for (byte G = Limit; G > Down; G -= Step)
						for (byte B = Limit; B > Down; B -= Step)
							TempCols.Add( Color.FromArgb(0xff, R,G,B));
				RouteColors.AddRange( TempCols.OrderBy(Col => Col.R ^ Col.G ^ Col.B));
			}
			if (RouteColorIndex >= RouteColors.Count)
				RouteColorIndex = 0;
			return RouteColors[RouteColorIndex++];
		}

		
		/// <summary>
		/// Each branch sets a description delegate that reads the message only when called. Message
		/// types not listed leave the solution unchanged.
		/// </summary>
		public void ApplyMessage(OptMessage Msg)
		{
			if (Msg is NewRoute)
			{
				var M = Msg as NewRoute;
				{
					PlanningRoute Route = new PlanningRoute();
					Route.Id = M.Id;
					Route.MarkerColor = GetNextRouteColor();
					Routes.Add(Route.Id, Route);
					ActiveRoute = Route;
					ActiveOrder = null;
					Msg.OnGetDescription = () => "id: " + M.Id.ToString();
				}
			}
			else if (Msg is Info)
			{
				var M = Msg as Info;
				{
					// An id of 0 means none; any other id must exist.
					ActiveOrder = null;
					if (M.Order != 0)
						ActiveOrder = Orders[M.Order];
					ActiveRoute = null;
					if (M.Route != 0)
						ActiveRoute = Routes[M.Route];
					Msg.OnGetDescription = () => M.Text;
				}
			}
			else if (Msg is AddOrderToRoute)
			{
				var M = Msg as AddOrderToRoute;
				{
					ActiveRoute = Routes[M.Route];
					// The active order is the last id in the message, so an empty list throws here
					// before the route changes.
					ActiveOrder = Orders[M.Orders[M.Orders.Count - 1]];
					Msg.OnGetDescription = () => "into " + M.Route.ToString() + " : "
								+ M.Orders.Aggregate("", (S, I) => S + " " + I.ToString());
					Routes[M.Route].AddOrders(this, M.Orders);
				}
			}
			else if (Msg is RemoveOrderFromRoute)
			{
				var M = Msg as RemoveOrderFromRoute;
				{
					ActiveRoute = Routes[M.Route];
					ActiveOrder = Orders[M.Orders[M.Orders.Count - 1]];
					Msg.OnGetDescription = () => "from " + M.Route.ToString() + " : "
								+ M.Orders.Aggregate("", (S, I) => S + " " + I.ToString());
					Routes[M.Route].RemoveOrders(this, M.Orders);
				}
			}
			else if (Msg is CollapseRouteToCenter)
			{
				var M = Msg as CollapseRouteToCenter;
				{
					Routes[M.Id].CollapseToCenter(M);
					ActiveRoute = Routes[M.Id];
					ActiveOrder = null;
					Msg.OnGetDescription = () => "id: " + M.Id.ToString();
				}
			}
			else if (Msg is DisableRoute)
			{
				var M = Msg as DisableRoute;
				{
					// The orders stay in the route's dictionary but are unlinked, so they draw as
					// unassigned and clones skip linking them. EnableRoute relinks the same set.
					var Rou = Routes[M.Id];
					Rou.Disabled = true;
					foreach (var Ord in Rou.Orders.Values)
						Ord.Route = null;
					ActiveRoute = Rou;
					ActiveOrder = null;
					Msg.OnGetDescription = () => "id: " + M.Id.ToString();
				}
			}
			else if (Msg is EnableRoute)
			{
				var M = Msg as EnableRoute;
				{
					var Rou = Routes[M.Id];
					Rou.Disabled = false;
					foreach (var Ord in Rou.Orders.Values)
						Ord.Route = Rou;
					ActiveRoute = Rou;
					ActiveOrder = null;
					Msg.OnGetDescription = () => "id: " + M.Id.ToString();
				}
			}
			else if (Msg is DisposeRoute)
			{
				var M = Msg as DisposeRoute;
				{
					// Delete runs before Remove so the orders lose their link to the dropped
					// route.
					Routes[M.Id].Delete();
					Routes.Remove(M.Id);
					ActiveRoute = null;
					ActiveOrder = null;
					Msg.OnGetDescription = () => "id: " + M.Id.ToString();
				}
			}
			else if (Msg is RollbackRoute)
			{
				var M = Msg as RollbackRoute;
				{
					Routes[M.Id].Rollback(this);
					ActiveRoute = Routes[M.Id];
					ActiveOrder = null;
					Msg.OnGetDescription = () => "id: " + M.Id.ToString();
				}
			}
			else if (Msg is SolveTSP)
			{
				var M = Msg as SolveTSP;
				{
					ActiveRoute = Routes[M.Id];
					ActiveOrder = null;
					ActiveRoute.TotalDistance = M.TotalDistance;
					ActiveRoute.Departure = M.Departure;
					Msg.OnGetDescription = () => "id: " + M.Id
						+ " dist: " + M.TotalDistance
						+ "  start: " + M.Departure.ToString();
				}
			}
			else if (Msg is FixRoute)
			{
				try
				{
					var M = Msg as FixRoute;
					{
						ActiveRoute = Routes[M.Id];
						ActiveOrder = null;
						// Orders come from the message ids, in that sequence, not from the route's
						// dictionary. An id missing from Orders throws before FixedRoutes changes.
						// Fix then marks the route's own orders fixed, and the route leaves
						// Routes.
						FixedRoute FR = new FixedRoute();
						FR.Id = ActiveRoute.Id;
						FR.MarkerColor = ActiveRoute.MarkerColor;
						FR.StartTime = M.StartTime;
						FR.VehicleId = M.VehicleId;
						foreach (long i in M.Orders)
						{
							long OrId = i;
							FR.Orders.Add(Orders[OrId]);
						}
						FixedRoutes.Add(FR);

						ActiveRoute.Fix();
						Routes.Remove(M.Id);
						Msg.OnGetDescription = () => "id: " + M.Id.ToString();
					}
				}
				catch (Exception)
				{
					throw;
				}
			}
			else if (Msg is IsolateOrders)
			{
				var M = Msg as IsolateOrders;
				ActiveRoute = null;
				ActiveOrder = null;
				Msg.OnGetDescription = () =>
				{
					string s = "";
					foreach (long i in M.Orders)
						s += " " + i.ToString();
					return s;
				
				};
				// Isolated orders without a route draw red and slightly larger.
				foreach (long i in M.Orders)
				{
					long OrId = i;
					Orders[OrId].IsIsolated = true;
				}
			}
			else if (Msg is AllocationMap)
			{
				var M = Msg as AllocationMap;
				// The first id is skipped, and each later id is paired by position with
				// Statement.Orders. For [a, 10, 11], order 10 gets Statement.Orders[0] and 11 gets
				// Statement.Orders[1]. A repeated id throws from Orders.Add.
				int Index = -1;
				foreach (long i in M.Orders)
				{
					long OrId = i;
					if (Index >= 0)
					{
						PlanningOrder Ord = new PlanningOrder();
						Ord.Id = OrId;
						Ord.Order = Statement.Orders[Index];
						Orders.Add(OrId, Ord);
					}
					Index++;
				}
			}
			else if (Msg is Iteration)
			{
				ActiveRoute = null;
				ActiveOrder = null;
			}
			
		}

		/// <summary>
		/// Orders are cloned first because routes and fixed routes look up the copies by id, and
		/// route cloning restores the back links. Id, ActiveRoute and ActiveOrder keep their
		/// defaults.
		/// </summary>
		public PlanningSolution Clone()
		{
			PlanningSolution NewSolution = new PlanningSolution();
			NewSolution.Statement = Statement;
			foreach (var i in Orders.Values)
				NewSolution.Orders.Add(i.Id, i.Clone());
			foreach (var i in Routes.Values)
				NewSolution.Routes.Add(i.Id, i.Clone(NewSolution));
			foreach (var i in FixedRoutes)
				NewSolution.FixedRoutes.Add(i.Clone(NewSolution));

			return NewSolution;
		}

		/// <summary>
		/// Clears the map, then adds markers in passes: orders on live routes, centres of emptied
		/// routes, fixed-route orders when ShowFixed is set, and unassigned orders last. Orders
		/// with IsFixed appear only through the FixedRoutes pass.
		/// </summary>
		public void ShowOnMap(MapControl Map, bool ShowFixed)
		{
			Map.DeleteAllObjects();
			foreach (PlanningOrder i in Orders.Values)
				{
					if (i.IsFixed)
					{
					}
					else
					{
						if (i.Route == null)
							continue;
						PlanningMarker Marker = new PlanningMarker();
						Marker.State = this;
						Marker.Order = i;
						Map.AddObject(Marker);
					}
				}
			foreach (PlanningRoute Route in Routes.Values)
			{
				// Only routes left with no orders and a set centre are drawn, i.e. those collapsed
				// by CollapseRouteToCenter.
				if (Route.Orders.Count > 0)
					continue;
				if (Route.Center.IsEmpty)
					continue;
				PlanningMarker Marker = new PlanningMarker();
				Marker.State = this;
				Marker.Route = Route;
				Map.AddObject(Marker);
			}
			if (ShowFixed)
			{
				foreach (FixedRoute Rou in FixedRoutes)
				{
					foreach (PlanningOrder i in Rou.Orders)
					{
						PlanningMarker Marker = new PlanningMarker();
						Marker.State = this;
						Marker.Order = i;
						Marker.FRoute = Rou;
						Map.AddObject(Marker);
					}
				}
			}
			foreach (PlanningOrder i in Orders.Values)
				{
					if (i.IsFixed)
					{
					}
					else
					{
						if (i.Route != null)
							continue;
						PlanningMarker Marker = new PlanningMarker();
						Marker.State = this;
						Marker.Order = i;
						Map.AddObject(Marker);
					}
				}
		}

		/// <summary>
		/// Position in FixedRoutes, shared between SaveRoutes and the save callbacks.
		/// </summary>
		int SaveRouteIndex = 0;
		/// <summary>
		/// Restarts from the first fixed route, and completes at once when there are none.
		/// </summary>
		public void SaveRoutes(DeliveryPlanner Planner, Page Panel, Action<Exception> OnComplete)
		{
			SaveRouteIndex = 0;
			if (SaveRouteIndex == FixedRoutes.Count) { OnComplete.Invoke(null); return; }
			SaveNextRoute(Planner, Panel, OnComplete);
		}

		/// <summary>
		/// Builds a new delivery route with a fresh Guid and the fixed route's date and vehicle,
		/// then adds its orders by their TSP order Id. It recalculates tracks and saves the route.
		/// On the UI dispatcher it then either reports an error, ending the chain with earlier
		/// routes already saved, or goes on to the next route. OnComplete(null) follows the last
		/// route, so only one save runs at a time.
		/// </summary>
		void SaveNextRoute(DeliveryPlanner Planner, Page Panel, Action<Exception> OnComplete)
		{
			var FixedRoute = FixedRoutes[SaveRouteIndex];
			ProgressPage.SetProgress(Panel, "Рейс", Localization.Localize("From"), SaveRouteIndex + 1, FixedRoutes.Count);

			DeliveryRouteRef DR = new DeliveryRouteRef { Id = Guid.NewGuid() }; DR.CreateData();
			DeliveryRouteEditor Editor = new DeliveryRouteEditor(DR);
			// AutoSave is off, so the route is written by the explicit StorageCache save below
			// once tracks are recalculated.
			Editor.AutoSave = false;
			DR.TagEditor = Editor;
			DR.Date = FixedRoute.StartTime;
			DR.Vehicle.Id = FixedRoute.VehicleId;
			foreach (PlanningOrder i in FixedRoute.Orders)
			{
				DeliveryOrderExRef Ord = new DeliveryOrderExRef { Id = i.Order.Id };
				Editor.AddOrder(Ord);
			}
			Editor.RecalcAllTracks(() =>
			{
				StorageCache.Current.Save(Editor.DR, delegate(Exception Ex)
				{
					Deployment.Current.Dispatcher.BeginInvoke(() =>
					{
						if (Ex != null) { OnComplete(Ex); return; }
						SaveRouteIndex++;
						if (SaveRouteIndex == FixedRoutes.Count)
						{ OnComplete(null); return; }
						SaveNextRoute(Planner, Panel, OnComplete);
					});
				});
			});
		}
	}

	/// <summary>
	/// User control whose layout comes from the XAML resource at the given relative URI.
	/// InitializeComponent loads it only once, guarded by _contentLoaded, and looks up LayoutRoot
	/// by name.
	/// </summary>
	public class DeliveryRouteForm : System.Windows.Controls.UserControl
	{
		internal System.Windows.Controls.Grid LayoutRoot;
		private bool _contentLoaded;

		public DeliveryRouteForm()
		{
			this.InitializeComponent();
		}

		[System.Diagnostics.DebuggerNonUserCode()]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			System.Windows.Application.LoadComponent(this, new System.Uri("/CALTADEX.Storage.Client;component/DeliveryRoutes/DeliveryRouteForm.xaml", System.UriKind.Relative));
			this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
		}
	}
}
