// Stands in for the delivery client's optimizer and planning service (no vehicle-routing optimizer is written): each order is handed to the first vehicle of the statement that may take it (service-area tags, banned tags, capacity), and each vehicle's orders are sequenced by the client's own TSP solver (GeneticSolver with Greedy); a task's routes, progress and log are kept by its id.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CALTADEX.Communication;
using CALTADEX.Data;
using CALTADEX.Optimizer;

namespace DeliveryServer
{
    public class OptimizerService : IDeliveryService
    {
        private readonly Router _router = new Router();
        private readonly ConcurrentDictionary<Guid, PlanningTask> _tasks = new ConcurrentDictionary<Guid, PlanningTask>();

        private class PlanningTask
        {
            public TSPStatement Statement;
            public readonly List<OptMessage> Log = new List<OptMessage>();
            public readonly List<TSPRoute> Routes = new List<TSPRoute>();
            public int Vehicles;
            public bool IsCompleted;
            public string Error;
        }

        public CommunicationResponse Answer(CommunicationRequest request)
        {
            switch (request)
            {
                case SolveTSPRequest solve:
                    var solved = new PlanningTask { Statement = solve.Statement };
                    Plan(solved);
                    return new SolveTSPResponse { Result = solved.Error == null ? new TSPResult { Routes = solved.Routes } : null, ErrorDescription = solved.Error };
                case BeginSolveTSPRequest begin:
                    return new BeginSolveTSPResponse { TaskId = Start(Guid.NewGuid(), begin.Statement) };
                case StartPlanningRequest start:
                    return new StartPlanningResponse { TaskId = Start(Guid.NewGuid(), start.Statement) };
                case BeginOptimizationRequest optimize:
                    Start(optimize.TaskId, optimize.Statement);
                    return new BeginOptimizationResponse();
                case GetTSPResultRequest result:
                    // No result and no error: still running, the client asks again.
                    return Read(result.TaskId, new GetTSPResultResponse(), (task, response) => response.Result = task.IsCompleted ? new TSPResult { Routes = task.Routes } : null);
                case GetPlanningStateRequest state:
                    return Read(state.TaskId, new GetPlanningStateResponse(), (task, response) =>
                    {
                        response.IsCompleted = task.IsCompleted;
                        response.Routes = task.Routes.Count;
                        response.Progress = task.IsCompleted ? 100 : 100.0 * task.Routes.Count / Math.Max(1, task.Vehicles);
                        response.Description = "Routes sequenced: " + task.Routes.Count + " of " + task.Vehicles;
                    });
                case GetRouteRequest route:
                    return Read(route.TaskId, new GetRouteResponse(), (task, response) =>
                    {
                        if (task.IsCompleted && route.Route >= 0 && route.Route < task.Routes.Count) response.Route = task.Routes[route.Route];
                        else response.ErrorDescription = "No route " + route.Route + " in planning task " + route.TaskId;
                    });
                case GetOptimizationLogRequest log:
                    return Read(log.TaskId, new GetOptimizationLogResponse(), (task, response) => response.Messages.AddRange(task.Log.Skip((int)log.Position)));
                case GetDeletedRoutesRequest deleted:
                    // The plan is made afresh, so it replaces the routes the statement gave.
                    return Read(deleted.TaskId, new GetDeletedRoutesResponse(), (task, response) => response.Routes.AddRange(task.Statement.Routes.Select(r => r.Id)));
                case StopOptimizationRequest stop:
                    _tasks.TryRemove(stop.TaskId, out _);
                    return new StopOptimizationResponse();
                case StopPlanningRequest stop:
                    _tasks.TryRemove(stop.TaskId, out _);
                    return new StopPlanningResponse();
            }
            return null;
        }

        private Guid Start(Guid id, TSPStatement statement)
        {
            var task = new PlanningTask { Statement = statement };
            _tasks[id] = task;
            ThreadPool.QueueUserWorkItem(_ => Plan(task));
            return id;
        }

        private T Read<T>(Guid id, T response, Action<PlanningTask, T> fill) where T : CommunicationResponse
        {
            PlanningTask task;
            if (!_tasks.TryGetValue(id, out task))
                response.ErrorDescription = "No planning task " + id;
            else
                lock (task)
                {
                    if (task.Error != null) response.ErrorDescription = task.Error;
                    else fill(task, response);
                }
            return response;
        }

        /// <summary>
        /// Hands the orders to the vehicles and sequences each vehicle's, logging the steps as the client's PlanningState reads
        /// them: order n of the statement is id n + 1 and the routes are numbered from 1, in one solution.
        /// </summary>
        private void Plan(PlanningTask task)
        {
            var statement = task.Statement;
            var started = DateTime.Now;
            Action<OptMessage> log = message =>
            {
                message.SolutionId = 1;
                message.ExecutionTime = (DateTime.Now - started).TotalSeconds;
                lock (task) task.Log.Add(message);
            };
            try
            {
                log(new NewSolution());
                // The client binds the ids after the first to the statement's orders in turn.
                var map = new AllocationMap { Orders = { 0 } };
                map.Orders.AddRange(statement.Orders.Select((order, i) => (long)i + 1));
                log(map);

                var handed = statement.Vehicles.Select(vehicle => new List<TSPOrder>()).ToList();
                var isolated = new IsolateOrders();
                for (int i = 0; i < statement.Orders.Count; i++)
                {
                    var vehicle = 0;
                    while (vehicle < handed.Count && !Takes(statement.Vehicles[vehicle], handed[vehicle], statement.Orders[i])) vehicle++;
                    if (vehicle < handed.Count) handed[vehicle].Add(statement.Orders[i]);
                    else isolated.Orders.Add(i + 1);
                }
                lock (task) task.Vehicles = handed.Count(orders => orders.Count > 0);

                for (int v = 0; v < handed.Count; v++)
                {
                    if (handed[v].Count == 0) continue;
                    TSPOrder[] sequence;
                    var route = Route(statement, statement.Vehicles[v], handed[v], out sequence);
                    long id = task.Routes.Count + 1;
                    var orders = sequence.Select(order => (long)statement.Orders.IndexOf(order) + 1).ToList();
                    log(new NewRoute { Id = id });
                    log(new AddOrderToRoute { Route = id, Orders = orders });
                    log(new SolveTSP { Id = id, Departure = route.StartTime, TotalDistance = route.Points.Sum(p => p.ArrivalTrack.Distance) + route.ReturnTrack.Distance });
                    log(new FixRoute { Id = id, StartTime = route.StartTime, VehicleId = route.Vehicle, Orders = orders });
                    lock (task) task.Routes.Add(route);
                }
                if (isolated.Orders.Count > 0) log(isolated);
                log(new Complete());
            }
            catch (Exception e)
            {
                lock (task) task.Error = e.Message;
                log(new Complete { Exception = e.ToString() });
            }
            lock (task) task.IsCompleted = true;
        }

        /// <summary>
        /// A vehicle with service areas (tags) takes only orders in one of them, none in an area it is banned from, and no
        /// more weight or volume than it holds (a limit of 0 is none given).
        /// </summary>
        private static bool Takes(TSPVehicle vehicle, List<TSPOrder> handed, TSPOrder order)
        {
            return (vehicle.Tags.Count == 0 || order.Tags.Any(vehicle.Tags.Contains)) && !order.Tags.Any(vehicle.BannedTags.Contains)
                && Fits(vehicle.Capacity, handed.Sum(o => o.Weight) + order.Weight)
                && Fits(vehicle.Volume1, handed.Sum(o => o.Volume1) + order.Volume1)
                && Fits(vehicle.Volume2, handed.Sum(o => o.Volume2) + order.Volume2);
        }

        private static bool Fits(double limit, double load)
        {
            return limit <= 0 || load <= limit;
        }

        /// <summary>
        /// The vehicle's route through its orders in the solver's sequence, with the straight legs between them (orders at one
        /// place share a stop) and the way back, timed from the vehicle's start.
        /// </summary>
        private TSPRoute Route(TSPStatement statement, TSPVehicle vehicle, List<TSPOrder> orders, out TSPOrder[] sequence)
        {
            // Planning gives no vehicle locations: the route starts at the orders' store, where its first stop loads them.
            var start = vehicle.StartLocation ?? orders[0].StoreLocation;
            var end = vehicle.EndLocation ?? start;
            var tour = new TSPStatement { PlanningDate = statement.PlanningDate, Vehicles = { new TSPVehicle { StartLocation = start, EndLocation = end } }, Orders = orders };
            // The solver needs two orders to choose between.
            sequence = orders.Count < 2 ? orders.ToArray() : ((GreedySolution)new GeneticSolver { Algorithm = new Greedy { Router = _router } }.Solve(tour)).Orders;

            // A start time of day only (planning sends DateTime.MinValue + 2 h) is taken on the planning date.
            var time = vehicle.StartTime.Date == DateTime.MinValue.Date ? statement.PlanningDate.Date + vehicle.StartTime.TimeOfDay : vehicle.StartTime;
            var route = new TSPRoute { Vehicle = vehicle.Id, StartTime = time };
            var from = start;
            TSPRoutePoint point = null;
            foreach (var order in sequence)
            {
                if (point == null || from.Lat != order.Location.Lat || from.Lon != order.Location.Lon)
                {
                    point = new TSPRoutePoint { ArrivalTrack = Track(from, order.Location, ref time), ArrivalTime = time };
                    route.Points.Add(point);
                    from = order.Location;
                }
                point.Orders.Add(order.Id);
                time += order.StayTime;
            }
            route.ReturnTrack = Track(from, end, ref time);
            return route;
        }

        private TSPTrack Track(GeoPoint from, GeoPoint to, ref DateTime time)
        {
            var track = new TSPTrack { Duration = _router.GetTrueRoute(from, to), Distance = EllipsoidWGS84.GetDistance(from, to) };
            track.Track.Add(new TSPTrack.Segment { Time = time, Location = new GeoPoint(from.Lat, from.Lon) });
            time += track.Duration;
            track.Track.Add(new TSPTrack.Segment { Time = time, Location = new GeoPoint(to.Lat, to.Lon) });
            return track;
        }
    }
}
