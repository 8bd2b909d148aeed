/*
 * Lets a user edit a delivery route's ordered stops and keeps their timing, load and road tracks
 * up to date. Orders are added as pickup and drop stops, and stops can be moved, removed or
 * rebuilt from an optimizer's answer. Road tracks between stops come from a routing service. The
 * stop list is held twice, in DR.PlannedRoute and in the observable PlannedRoute, and the edit
 * helpers change both at the same index. After an edit the usual sequence is Calculate to retime
 * and reweigh stops, MakeTracks to fetch missing legs, a PlannedRoute change notice, then Save
 * when AutoSave is on. Service answers are applied through the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CALTADEX.Data;
using CALTADEX.GUI;
using CALTADEX.Router;
using CALTADEX.Optimizer;
using CALTADEX.Maps;
using GetRouteRequest = CALTADEX.Router.GetRouteRequest;
using GetRouteResponse = CALTADEX.Router.GetRouteResponse;

namespace CALTADEX.Storage
{
  public class DeliveryRouteEditor : INotifyPropertyChanged
  {
    /// <summary>
    /// ServerQueue is only passed on to StorageCache.Save. AutoSave makes each public edit path,
    /// and each applied track answer, call Save.
    /// </summary>
    public StorageQueue ServerQueue;
    public bool AutoSave;

    public DeliveryRoute DR;
    /// <summary>
    /// This is the bindable mirror of DR.PlannedRoute. Both lists must hold the same points in the
    /// same order, because Calculate walks DR.PlannedRoute while MakeTracks indexes PlannedRoute.
    /// </summary>
    public ObservableCollection<PlannedRoutePoint> PlannedRoute;

    /// <summary>
    /// MakeTracks sets this when it starts, and UpdateRouterStatistics reports the time since then
    /// as UI.
    /// </summary>
    private DateTime RecalcStarted;

    public event PropertyChangedEventHandler PropertyChanged;

    public void NotifyPropertyChanged(String propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Numbering starts at 1, so 0 can mean "no request", which is the value InvalidateDeparture
    /// writes and HasPendingTrackRequests tests.
    /// </summary>
    int TrackRequestCount = 1;
    private int GetNextTrackRequest()
    {
      return TrackRequestCount++;
    }
    int RqCount = 0;
    int SvCount = 0;

    /// <summary>
    /// DRR.Object must be a DeliveryRoute, or the cast throws. The observable list starts as a copy
    /// of the route's stops.
    /// </summary>
    public DeliveryRouteEditor(DeliveryRouteRef DRR)
    {
      DR = (DeliveryRoute) DRR.Object;
      DR.Ref = DRR;

      DRR.PropertyChanged += new PropertyChangedEventHandler(DRR_PropertyChanged);

      PlannedRoute = new ObservableCollection<PlannedRoutePoint>(DR.PlannedRoute);
    }

    /// <summary>
    /// A change of start date only retimes the stops through Calculate; no tracks are fetched.
    /// </summary>
    void DRR_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Date")
        Calculate();
    }

    /// <summary>
    /// Orders that DR.Ref already reports are skipped. Recalculation, track fetching and saving run
    /// once after the whole batch.
    /// </summary>
    public void AddOrders(List<DeliveryOrderExRef> Orders)
    {
      foreach (DeliveryOrderExRef DOR in Orders)
      {
        if (DR.Ref.ContainsOrder(DOR))
          continue;

        AddOrder(DOR);
      }

      Calculate();
      MakeTracks(null);
      NotifyPropertyChanged("PlannedRoute");
      
      if (AutoSave) Save();
    }

    int CurrentRouteRequest = 0;

    public void Save()
    {
      // The completion callback raises the AutoNumber change through the dispatcher, so bindings
      // receive it on the UI thread.
      StorageCache.Current.Save(DR, ServerQueue, delegate() { Deployment.Current.Dispatcher.BeginInvoke(delegate() { DR.Ref.NotifyPropertyChanged("AutoNumber"); } ); });
    }

    /// <summary>
    /// The departure task joins the first stop near its address, or a new stop appended at the end.
    /// The arrival task is searched for only after that stop, so the drop never precedes the
    /// pickup. Example: with stops [A,B,C] and a pickup near B, the arrival search starts at index
    /// 2 and either joins C or appends a new stop D.
    /// </summary>
    public void AddOrder(DeliveryOrderExRef Order)
    {
      DR.Orders.Add(new RouteOrderLine() { Id = Guid.NewGuid(), Order = Order });

      int SearchOffset = 0;
      PlannedRoutePoint PRP = FindPoint(Order.DepartureTask.ADR.Location, SearchOffset);
      if (PRP == null)
      {
        PRP = new PlannedRoutePoint();
        AddToPlannedRoute(PRP);
        // After an append, the offset equals Count, so the arrival search finds nothing and the
        // arrival gets its own new stop.
        SearchOffset = DR.PlannedRoute.Count;
      }
      else
        SearchOffset = DR.PlannedRoute.IndexOf(PRP) + 1;
      PRP.Tasks.Add(Order.DepartureTask);
      PRP.Calculate();

      PRP = FindPoint(Order.ArrivalTask.ADR.Location, SearchOffset);
      if (PRP == null)
      {
        PRP = new PlannedRoutePoint();
        AddToPlannedRoute(PRP);
        SearchOffset = DR.PlannedRoute.Count;
      }
      PRP.Tasks.Add(Order.ArrivalTask);
      PRP.Calculate();
    }

    /// <summary>
    /// The previous last stop's leg now leads here, so its track is dropped and MakeTracks
    /// refetches it.
    /// </summary>
    public void AddToPlannedRoute(PlannedRoutePoint NewPoint)
    {
      DR.PlannedRoute.Add(NewPoint);
      PlannedRoute.Add(NewPoint);
      if (PlannedRoute.Count > 1)
        InvalidateDeparture (PlannedRoute[PlannedRoute.Count - 2]);
    }

    /// <summary>
    /// The stop before the insert position loses its track because its leg now leads to the new
    /// stop. The stop after the new one loses its track as well.
    /// </summary>
    private void InsertIntoPlannedRoute(int Index, PlannedRoutePoint NewPoint)
    {
      DR.PlannedRoute.Insert(Index, NewPoint);
      PlannedRoute.Insert(Index, NewPoint);
      if (Index > 0)
        InvalidateDeparture(PlannedRoute[Index - 1]);
      if (Index < PlannedRoute.Count - 1)
        InvalidateDeparture(PlannedRoute[Index + 1]);
    }

    /// <summary>
    /// The stop before the removed one loses its track because its leg led to the removed stop.
    /// </summary>
    private void RemoveFromPlannedRoute(int Index)
    {
      if (Index > 0)
        InvalidateDeparture(PlannedRoute[Index - 1]);
      DR.PlannedRoute.RemoveAt(Index);
      PlannedRoute.RemoveAt(Index);
    }


    private void InvalidateDeparture(PlannedRoutePoint Point)
    {
      Point.DepartureTrack = null;
      Point.DepartureTrackRequest = 0;
    }

    /// <summary>
    /// Returns the first stop at or after StartIndex whose DistanceTo Location is under 20, or null
    /// if none qualifies.
    /// </summary>
    private PlannedRoutePoint FindPoint(GeoPoint Location, int StartIndex)
    {
      for (int i = StartIndex; i < DR.PlannedRoute.Count; i++)
        if (DR.PlannedRoute[i].Location.DistanceTo(Location) < 20)
          return DR.PlannedRoute[i];

      return null;        
    }

    /// <summary>
    /// Existing tracks are cleared before MakeTracks runs. MakeTracks refetches from the first stop
    /// whose track is null or has no points.
    /// </summary>
    public void RecalcAllTracks(Action OnComplete)
    {
      foreach (PlannedRoutePoint PRP in PlannedRoute)
      {
        if (PRP.DepartureTrack != null) PRP.DepartureTrack.Clear();
      }

      Calculate();
      MakeTracks(OnComplete);
      NotifyPropertyChanged("PlannedRoute");
    }

    public double TotalDistance { get; set; }
    public TimeSpan TotalTime { get; set; }

    /// <summary>
    /// Time runs from the first stop's arrival to the last stop's arrival, plus the last stop's
    /// return leg. Distance is the sum of every departure leg divided by 1000.
    /// </summary>
    private void CalculateTotals()
    {
      TotalTime = TimeSpan.Zero;
      if (DR.PlannedRoute.Count > 0)
      {
        TotalTime = DR.PlannedRoute[DR.PlannedRoute.Count - 1].ArrivalTime - DR.PlannedRoute[0].ArrivalTime;
        if (DR.PlannedRoute[DR.PlannedRoute.Count - 1].DepartureTrack != null)
          TotalTime += DR.PlannedRoute[DR.PlannedRoute.Count - 1].DepartureTrack.Duration;
      }

      TotalDistance = 0;
      foreach (PlannedRoutePoint PRP in DR.PlannedRoute)
      {
        if (PRP.DepartureTrack == null) continue;
        TotalDistance += PRP.DepartureTrack.Distance;
      }
      TotalDistance /= 1000;
    }

    /// <summary>
    /// Recomputes the same figures as CalculateTotals instead of reading TotalTime. Hours are
    /// floored and the remaining minutes rounded up, so 2 h 5 min 20 s reads as 2 hours 6 minutes.
    /// Distance is divided by 1000 and shown with one decimal.
    /// </summary>
    public string Totals 
    { 
      get
      {
        TimeSpan TravelTime = TimeSpan.Zero;
        if (DR.PlannedRoute.Count > 0)
        {
          TravelTime = DR.PlannedRoute[DR.PlannedRoute.Count - 1].ArrivalTime - DR.PlannedRoute[0].ArrivalTime;
          if (DR.PlannedRoute[DR.PlannedRoute.Count - 1].DepartureTrack != null)
            TravelTime += DR.PlannedRoute[DR.PlannedRoute.Count - 1].DepartureTrack.Duration;
        }

        double Distance = 0;
        foreach (PlannedRoutePoint PRP in DR.PlannedRoute)
        {
          if (PRP.DepartureTrack == null) continue;
          Distance += PRP.DepartureTrack.Distance;
        }
        
        double Totals_H = Math.Floor(TravelTime.TotalHours);
        double Totals_M = Math.Ceiling((TravelTime-TimeSpan.FromHours(Totals_H)).TotalMinutes);
        StringBuilder T = new StringBuilder();
        T.Append (Localization.Localize("PlannedRouteDuration"));
        T.Append(" ");
        T.Append(Totals_H.ToString());
        T.Append(" ");
        T.Append (Localization.Localize("Hours"));
        T.Append(" ");
        T.Append(Totals_M.ToString());
        T.Append(" ");
        T.Append (Localization.Localize("Minutes"));
        T.Append("  ");
        T.Append (Localization.Localize("RouteLength"));
        T.Append("  ");
        T.Append((Distance / 1000).ToString("N1"));
        T.Append("  ");
        T.Append (Localization.Localize("km"));
        return T.ToString();
      }
    
    }

	/// <summary>
	/// Each stop arrives when the previous one left. Example: DR.Date 09:00, first stay 15 min and
	/// first leg 30 min give a second arrival of 09:45. A stop without a track adds only its stay.
	/// </summary>
	public void Calculate()
    {
      DR.Weight = 0;
      DR.Volume1 = 0;
      DR.Volume2 = 0;

      DateTime DepartureTime = DR.Date;

      int Index = 0;
      foreach (PlannedRoutePoint PP in DR.PlannedRoute)
      {
        PP.Index = Index++;
        PP.ArrivalTime = DepartureTime;
        PP.Calculate();
        PP.NotifyPropertyChanged("Label");
        // Route load totals are the sums of each stop's Down values. They are zeroed above so that
        // repeated calls do not accumulate.
        DR.Weight += PP.DownWeight;
        DR.Volume1 += PP.DownVolume1;
        DR.Volume2 += PP.DownVolume2;
        DepartureTime += PP.StayTime;
        if (PP.DepartureTrack != null)
          DepartureTime += PP.DepartureTrack.Duration;
      }

      // These are the derived display properties that depend on the new times and load.
      DR.Ref.NotifyPropertyChanged("DepartureStr");

      DR.Ref.NotifyPropertyChanged("BackStr");

      DR.Ref.NotifyPropertyChanged("Weight");
      DR.Ref.NotifyPropertyChanged("WeightStr");
      DR.Ref.NotifyPropertyChanged("WeightPercent");
      DR.Ref.NotifyPropertyChanged("WeightPercentBrush");

      DR.Ref.NotifyPropertyChanged("Volume1");
      DR.Ref.NotifyPropertyChanged("Volume1Str");
      DR.Ref.NotifyPropertyChanged("Volume1Percent");
      DR.Ref.NotifyPropertyChanged("Volume1PercentBrush");

      DR.Ref.NotifyPropertyChanged("Volume2");
      DR.Ref.NotifyPropertyChanged("Volume2Str");
      DR.Ref.NotifyPropertyChanged("Volume2Percent");
      DR.Ref.NotifyPropertyChanged("Volume2PercentBrush");

      DR.Ref.NotifyPropertyChanged("EndTimeStr");

      NotifyPropertyChanged("Totals");
    }

    /// <summary>
    /// Sends one routing request for every leg from the first stop without a usable track to the
    /// end. It applies the answer only if no newer request was started meanwhile.
    /// </summary>
    private void MakeTracks(Action OnComplete)
    {
      RecalcStarted = DateTime.Now;
      // Finds the first stop with no track or an empty track. If every stop has one, the loop runs
      // past the last index and the method returns early.
      int RqIndex = 0;
      foreach (PlannedRoutePoint PRP in PlannedRoute)
      {
        if (PRP.DepartureTrack == null) { break; }
        if (PRP.DepartureTrack.Points.Count == 0) { break; }
        RqIndex++;
      }

      if (RqIndex == PlannedRoute.Count) 
      {
        if (OnComplete != null) OnComplete();
        return;
      }

      // The request lists the stops from RqIndex to the end, so the answer's legs map onto stops
      // starting at RqIndex.
      GetRouteRequest Request = new GetRouteRequest() { APIKey = StorageCache.Current.APIKey, StartTime = DR.Date };

      for (int i = RqIndex; i < PlannedRoute.Count; i++)
      {
        PlannedRoutePoint P = PlannedRoute[i];
        RoutePoint RP = new RoutePoint();
        RP.Location.CopyFrom(P.Location);
        Request.Route.Points.Add(RP);
      }

      // The first stop is appended again, so the final leg returns the vehicle to its start.
      RoutePoint Start = new RoutePoint();
      Start.Location.CopyFrom(PlannedRoute[0].Location);
      Request.Route.Points.Add(Start);

      // A lambda captures the token. A later MakeTracks call changes CurrentRouteRequest, so this
      // callback then sees a mismatch.
      CurrentRouteRequest = GetNextTrackRequest();
      int CurrentRequest = CurrentRouteRequest;
      Request.Send((Response, Exception) => 
      {
        Deployment.Current.Dispatcher.BeginInvoke(delegate() 
        {
          // On an error or a stale answer nothing is updated, and OnComplete does not run.
          if (Exception != null) return;
          if (CurrentRequest != CurrentRouteRequest) return;

          // Successive response points fill stops RqIndex, RqIndex+1 and onward. Any points beyond
          // the last stop, such as the closing one, are ignored.
          foreach (RoutePoint RP in Response.Route.Points)
          {
            if (RqIndex >= PlannedRoute.Count) break;
            Track T = new Track();
            T.IsEmpty = false;
            T.Points.AddRange(RP.Track);
            T.Calculate();
            PlannedRoute[RqIndex].DepartureTrack = T;
            RqIndex++;
          }

          // New track durations shift the arrival times, so the stops are retimed before notifying
          // and saving.
          Calculate();
          NotifyPropertyChanged("PlannedRoute");
          UpdateRouterStatistics();

          if (AutoSave)
          {
            SvCount++;
            Save();
          }

          CalculateTotals();

          if (OnComplete != null)
            OnComplete();
        });
      });
    }

    /// <summary>
    /// A stop counts as pending when it has no track but a nonzero request number, or when its
    /// track is flagged IsEmpty.
    /// </summary>
    private bool HasPendingTrackRequests()
    {
      foreach (PlannedRoutePoint PP in PlannedRoute)
      {
        if (PP.DepartureTrack == null)
        {
          if (PP.DepartureTrackRequest != 0) return true;
          continue;
        }

        if (PP.DepartureTrack.IsEmpty == true) return true;
      }

      return false;
    }

    /// <summary>
    /// T sums the routing service's execution times, SE spans the earliest start to the latest
    /// completion, and T/SE is their ratio. Only tracks whose RawData is a GetRouteResponse count.
    /// </summary>
    private void UpdateRouterStatistics()
    {
      TimeSpan T = TimeSpan.Zero;
      DateTime S = DateTime.MaxValue;
      DateTime C = DateTime.MinValue;
      double N = 0;
      foreach (PlannedRoutePoint PP in PlannedRoute)
      {
        if (PP.DepartureTrack == null) continue;
        GetRouteResponse GRR = PP.DepartureTrack.RawData as GetRouteResponse;
        if (GRR == null) continue;
        T += GRR.ExecutionTime;
        if (GRR.Started < S) S = GRR.Started;
        if (GRR.Completed > C) C = GRR.Completed;
        N++;
      }

      RouterStatistics = "T:" + T.TotalSeconds.ToString("N3") + "; "
        + "SE:" + (C - S).TotalSeconds.ToString("N3") + "; "
        + "T/SE:" + (T.TotalMilliseconds / (C - S).TotalMilliseconds).ToString("N3") + "; "
        + "UI:" + (DateTime.Now - RecalcStarted).TotalSeconds.ToString("N3");

      NotifyPropertyChanged("RouterStatistics");
    }

    public string RouterStatistics { get; set; }

    /// <summary>
    /// Destination's index is read after Point is removed, so Point lands just before Destination.
    /// Example: moving B to D in [A,B,C,D] gives [A,C,B,D].
    /// </summary>
    public void ShiftPlannedPoint(PlannedRoutePoint Point, PlannedRoutePoint Destination)
    {
      InvalidateDeparture(Point);
      int Source = PlannedRoute.IndexOf(Point);
      RemoveFromPlannedRoute(Source);
      int Dest = PlannedRoute.IndexOf(Destination);
      InsertIntoPlannedRoute(Dest, Point);
      Calculate();
      MakeTracks(null);
      NotifyPropertyChanged("PlannedRoute");
      
      if (AutoSave) Save();
    }

    public void Update()
    {
      Calculate();
      MakeTracks(null);
      NotifyPropertyChanged("PlannedRoute");

      if (AutoSave) Save();
    }

    /// <summary>
    /// Keeps the first stop first. Each route point's stop index is read from the first four bytes
    /// of its first order id, and every moved stop's track is dropped for refetch.
    /// </summary>
    private void ReorderByTSPRoute(TSPRoute Route)
    {
      List<PlannedRoutePoint> PlannedPoints = new List<PlannedRoutePoint>(PlannedRoute.Count);

      PlannedPoints.Add(PlannedRoute[0]);
      InvalidateDeparture(PlannedRoute[0]);
      foreach (TSPRoutePoint RoutePoint in Route.Points)
      {
        int PointIndex = BitConverter.ToInt32(RoutePoint.Orders[0].ToByteArray(), 0);
        PlannedRoutePoint PlannedPoint = PlannedRoute[PointIndex];
        PlannedPoints.Add(PlannedPoint);
        InvalidateDeparture(PlannedPoint);
      }
      // DR's list is replaced and the observable list refilled in the same order.
      DR.PlannedRoute = PlannedPoints;
      PlannedRoute.Clear();
      foreach (PlannedRoutePoint PlannedPoint in DR.PlannedRoute)
      {
        PlannedRoute.Add(PlannedPoint);
      }
      DR.Date = Route.StartTime;

      Calculate();
      MakeTracks(null);
      NotifyPropertyChanged("PlannedRoute");
    }

    public void RemovePoint(PlannedRoutePoint Point)
    {
      int Idx = PlannedRoute.IndexOf(Point);
      RemoveFromPlannedRoute(Idx);

      foreach (DeliveryOrderExRef Order in Point.GetOrders())
      {
        RemoveOrder(Order);
      }
    }

    private void RemoveOrder(DeliveryOrderExRef Order)
    {
      foreach (PlannedRoutePoint PRP in PlannedRoute)
      {
        PRP.RemoveOrder(Order);
      }
      DR.Ref.RemoveOrder(Order);
    }

    /// <summary>
    /// Asks the optimizer for the best order of this route's stops (one vehicle leaving from and
    /// returning to the first stop) and rebuilds the route from its answer, as SetTSPRoute does.
    /// OnComplete runs on the UI thread whether or not a route came back.
    /// </summary>
    public void Optimize(Action OnComplete)
    {
      // With fewer than two stops nothing is sent, but OnComplete still runs.
      if (PlannedRoute.Count < 2) { if (OnComplete != null) OnComplete(); return; }
      SolveTSPRequest Request = new SolveTSPRequest() { APIKey = StorageCache.Current.APIKey };
      Request.Statement.PlanningDate = DR.Date;
      // One vehicle starts and ends at the first stop's location, at the route's date.
      Request.Statement.Vehicles.Add(new TSPVehicle() { Id = Guid.NewGuid(), StartTime = DR.Date, StartLocation = PlannedRoute[0].Location, EndLocation = PlannedRoute[0].Location });
      foreach (RouteOrderLine Line in DR.Orders)
      {
        TSPOrder Order = new TSPOrder();
        Order.CopyFrom(Line.Order);
        Request.Statement.Orders.Add(Order);
      }
      Request.Send((Response, Exception) =>
      {
        Deployment.Current.Dispatcher.BeginInvoke(delegate()
        {
          // On an error or an empty result the route stays as it was.
          if (Exception == null && Response.Result != null && Response.Result.Routes.Count > 0)
          {
            // Both lists are cleared because SetTSPRoute only appends.
            DR.PlannedRoute.Clear();
            DR.Orders.Clear();
            SetTSPRoute(Response.Result.Routes[0]);
            PlannedRoute.Clear();
            foreach (PlannedRoutePoint P in DR.PlannedRoute) PlannedRoute.Add(P);
            if (AutoSave) Save();
          }
          if (OnComplete != null) OnComplete();
        });
      });
    }

    /// <summary>
    /// Builds the route from scratch. The first stop carries the departure task of every order,
    /// then each route point becomes a stop with its orders' arrival tasks. Tracks are copied from
    /// the answer instead of being fetched.
    /// </summary>
    public void SetTSPRoute(TSPRoute Route)
    {
      DR.Date = Route.StartTime;

      PlannedRoutePoint FirstPoint = new PlannedRoutePoint();
      foreach (TSPRoutePoint RoutePoint in Route.Points)
      {
        foreach (Guid OrderId in RoutePoint.Orders)
        {
          // These order references are created holding only the Id from the answer.
          DeliveryOrderExRef OR = new DeliveryOrderExRef() { Id = OrderId };
          FirstPoint.Tasks.Add(OR.DepartureTask);
          DR.Orders.Add(new RouteOrderLine() { Id = Guid.NewGuid(), Order = OR });
        }
      }
      DR.PlannedRoute.Add(FirstPoint);

      // Step 1
      foreach (TSPRoutePoint RoutePoint in Route.Points)
      {
        PlannedRoutePoint Point = new PlannedRoutePoint();
        foreach (Guid OrderId in RoutePoint.Orders)
        {
          DeliveryOrderExRef OR = new DeliveryOrderExRef() { Id = OrderId };
          Point.Tasks.Add(OR.ArrivalTask);
        }
        DR.PlannedRoute.Add(Point);
      }

      // Step 2
      int Index = 0;
      // Stop i receives route point i's arrival track, which is the leg that leaves stop i. With n
      // route points there are n+1 stops, so this step fills stops 0 to n-1.
      foreach (TSPRoutePoint RoutePoint in Route.Points)
      {
        PlannedRoutePoint Point = DR.PlannedRoute[Index];
        Point.DepartureTrack = new Track();
        Point.DepartureTrack.Duration = RoutePoint.ArrivalTrack.Duration;
        Point.DepartureTrack.Distance = RoutePoint.ArrivalTrack.Distance;
        foreach (TSPTrack.Segment Segment in RoutePoint.ArrivalTrack.Track)
        {
          TrackPoint TP = new TrackPoint();
          TP.Lat = Segment.Location.Lat;
          TP.Lon = Segment.Location.Lon;
          TP.Time = Segment.Time;
          Point.DepartureTrack.Points.Add(TP);
        }

        Index++;
      }

      // Step 3
      PlannedRoutePoint LastPoint = DR.PlannedRoute[DR.PlannedRoute.Count - 1];
      LastPoint.DepartureTrack = new Track();
      LastPoint.DepartureTrack.Duration = Route.ReturnTrack.Duration;
      LastPoint.DepartureTrack.Distance = Route.ReturnTrack.Distance;
      foreach (TSPTrack.Segment Segment in Route.ReturnTrack.Track)
      {
        TrackPoint TP = new TrackPoint();
        TP.Lat = Segment.Location.Lat;
        TP.Lon = Segment.Location.Lon;
        TP.Time = Segment.Time;
        LastPoint.DepartureTrack.Points.Add(TP);
      }
      Calculate();
      NotifyPropertyChanged("PlannedRoute");
    }
  }
}
