/*
 * Runs the client's geocoder, router and optimizer requests end to end against a delivery server
 * hosted in-process on a free loopback port. The constructor gives each test its own temporary
 * data folder holding an addresses.txt of address;latitude;longitude lines. It then starts the
 * host on that folder and points the requests' static default URLs at it, and Dispose stops the
 * host and deletes the folder. Reply turns a request's callback-style Send into a blocking call.
 * The task tests poll the server through it until an asynchronous result is ready.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CALTADEX.Data;
using CALTADEX.Geocoder;
using CALTADEX.Optimizer;
using CALTADEX.Router;
using DeliveryServer;
using Xunit;

// The client's geocoder, router and optimizer requests sent to the delivery server stand-in on a free local port.
public class DeliveryRoutingTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance of the class for every test, so each test gets its own folder,
    /// server and port.
    /// </summary>
    private readonly string Data = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly DeliveryServerHost Host;

    public DeliveryRoutingTests()
    {
        Directory.CreateDirectory(Data);
        File.WriteAllLines(Path.Combine(Data, "addresses.txt"), new[] { "Санкт-Петербург, Невский проспект, 28;59.9358;30.3259", "Санкт-Петербург, Садовая улица, 28;59.9275;30.3158" });
        // Binding port 0 makes the OS choose a free port. The listener is stopped before the host
        // starts so that the host can bind the same port.
        var Probe = new TcpListener(IPAddress.Loopback, 0);
        Probe.Start();
        var Address = "http://localhost:" + ((IPEndPoint)Probe.LocalEndpoint).Port + "/";
        Probe.Stop();
        Host = new DeliveryServerHost(new[] { Address }, DeliveryServer.Program.Services(Data));
        // As the client's App sets them.
        GeocoderRequest.DefaultUrl = Address + "dl/geocoder";
        RouterRequest.DefaultUrl = Address + "dl/router";
        OptimizerRequest.DefaultUrl = Address + "dl/optimizer";
    }

    public void Dispose()
    {
        Host.Dispose();
        Directory.Delete(Data, true);
    }

    /// <summary>
    /// Send takes a callback of (response, error). Reply blocks until that callback fires. It fails
    /// the test if nothing arrives within 20 seconds or an error is reported, and otherwise returns
    /// the response that was set on the callback's thread.
    /// </summary>
    private static T Reply<T>(Action<Action<T, Exception>> Send) where T : class
    {
        T Response = null;
        Exception Error = null;
        var Done = new ManualResetEvent(false);
        Send((R, E) => { Response = R; Error = E; Done.Set(); });
        Assert.True(Done.WaitOne(20000));
        Assert.Null(Error);
        return Response;
    }

    [Fact]
    public void AddressIsFoundByTheWordsOfItsText()
    {
        var Request = new FindAddressRequest();
        // The query is lower case and holds only two words of the first line, yet exactly one
        // address comes back, so matching goes by words and ignores case.
        Request.AddressToFind.Raw = "невский 28";
        var Found = Assert.Single(Reply<FindAddressResponse>(Request.Send).Result);
        Assert.Equal("Санкт-Петербург, Невский проспект, 28", Found.Raw);
        // The longitude comes from the third field of the seeded line.
        Assert.Equal(30.3259, Found.Location.Lon);
    }

    [Fact]
    public void RouteTrackIsTheStraightLegsBetweenItsPointsAtTheRoutersSpeed()
    {
        GeoPoint A = new GeoPoint(59.93, 30.31), B = new GeoPoint(59.95, 30.40), C = new GeoPoint(59.88, 30.35);
        var Track = new Track();
        foreach (var P in new[] { A, B, C }) Track.IntermediatePoints.Add(new TrackIntermediatePoint { Lat = P.Lat, Lon = P.Lon });
        Exception Error = new Exception("no reply");
        var Done = new ManualResetEvent(false);
        // GetTrack fills Distance, Duration and the points' Position into the Track passed in,
        // then reports an error or null.
        RouterCache.Current.GetTrack(Track, E => { Error = E; Done.Set(); });
        Assert.True(Done.WaitOne(20000));
        Assert.Null(Error);

        // The expected length is the sum of the straight legs A to B and B to C, compared to three
        // decimals.
        var Length = A.DistanceTo(B) + B.DistanceTo(C);
        Assert.Equal(Length, Track.Distance, 3);
        // The wire carries times to the second.
        Assert.InRange(Track.Duration.TotalSeconds - TimeSpan.FromHours(Length / 30000).TotalSeconds, -1, 0);
        // The second point, at index 1, reports Position 2.
        Assert.Equal(2, Track.IntermediatePoints[1].Position);
    }

    [Fact]
    public void TspRouteVisitsTheOrdersInTheirOrderAlongTheWay()
    {
        // Start, end and every order share latitude 59.90, so the shortest tour from 30.00 east to
        // 30.50 visits the orders by rising longitude, whatever order they are listed in.
        GeoPoint Start = new GeoPoint(59.90, 30.00), End = new GeoPoint(59.90, 30.50);
        var Statement = new TSPStatement { PlanningDate = new DateTime(2024, 3, 5, 9, 0, 0) };
        Statement.Vehicles.Add(new TSPVehicle { Id = Guid.NewGuid(), StartTime = Statement.PlanningDate, StartLocation = Start, EndLocation = End });
        foreach (var Lon in new[] { 30.30, 30.10, 30.40, 30.20 })
            Statement.Orders.Add(new TSPOrder { Id = Guid.NewGuid(), Location = new GeoPoint(59.90, Lon) });

        var Route = Assert.Single(Reply<SolveTSPResponse>(new SolveTSPRequest { Statement = Statement }.Send).Result.Routes);
        // Each route point carries a single order id, which is mapped back to that order's
        // longitude.
        var Visited = Route.Points.Select(P => Statement.Orders.Single(O => O.Id == P.Orders.Single()).Location.Lon).ToList();
        Assert.Equal(new[] { 30.10, 30.20, 30.30, 30.40 }, Visited);
        // The first leg runs from the start to the order at 30.10, and the return leg runs from
        // the last order, at 30.40, to the end.
        Assert.Equal(Start.DistanceTo(new GeoPoint(59.90, 30.10)), Route.Points[0].ArrivalTrack.Distance, 3);
        Assert.Equal(End.DistanceTo(new GeoPoint(59.90, 30.40)), Route.ReturnTrack.Distance, 3);
        // The first arrival is the planning time plus the first leg's duration, to within a
        // second.
        Assert.Equal(Statement.PlanningDate + Route.Points[0].ArrivalTrack.Duration, Route.Points[0].ArrivalTime, TimeSpan.FromSeconds(1));

        // Begun as a task, the same statement gives the same tour once its result is there.
        var TaskId = Reply<BeginSolveTSPResponse>(new BeginSolveTSPRequest { Statement = Statement }.Send).TaskId;
        TSPResult Result = null;
        // The loop polls up to 100 times, 50 ms apart, and stops at the first reply whose Result
        // is not null.
        for (int Poll = 0; Poll < 100 && Result == null; Poll++, Thread.Sleep(50))
            Result = Reply<GetTSPResultResponse>(new GetTSPResultRequest { TaskId = TaskId }.Send).Result;
        Assert.Equal(Route.Points.Select(P => P.Orders[0]), Result.Routes.Single().Points.Select(P => P.Orders[0]));
    }

    [Fact]
    public void PlanningHandsEachVehicleTheOrdersItHolds()
    {
        var Statement = new TSPStatement { PlanningDate = new DateTime(2024, 3, 5) };
        foreach (var Capacity in new[] { 1000.0, 1000.0 })
            Statement.Vehicles.Add(new TSPVehicle { Id = Guid.NewGuid(), Capacity = Capacity, StartTime = DateTime.MinValue.AddHours(2) });
        foreach (var Lon in new[] { 30.30, 30.10, 30.40 })
            Statement.Orders.Add(new TSPOrder { Id = Guid.NewGuid(), Weight = 600, Location = new GeoPoint(59.90, Lon), StoreLocation = new GeoPoint(59.90, 30.00) });

        var TaskId = Reply<StartPlanningResponse>(new StartPlanningRequest { Statement = Statement }.Send).TaskId;
        GetPlanningStateResponse State = null;
        // Each pass stores the latest state in State before testing IsCompleted, so after the loop
        // State holds the last reply.
        for (int Poll = 0; Poll < 100 && !(State = Reply<GetPlanningStateResponse>(new GetPlanningStateRequest { TaskId = TaskId }.Send)).IsCompleted; Poll++)
            Thread.Sleep(50);
        // 600 kg each: the first vehicle holds one order, the second the next, the third order fits neither.
        Assert.Equal(2, State.Routes);
        for (int Index = 0; Index < 2; Index++)
        {
            var Route = Reply<CALTADEX.Optimizer.GetRouteResponse>(new CALTADEX.Optimizer.GetRouteRequest { TaskId = TaskId, Route = Index }.Send).Route;
            Assert.Equal(Statement.Vehicles[Index].Id, Route.Vehicle);
            // Vehicle i is expected to carry order i, the orders taken in list order and not by
            // nearness.
            Assert.Equal(Statement.Orders[Index].Id, Route.Points.Single().Orders.Single());
            Assert.Equal(Statement.PlanningDate.AddHours(2), Route.StartTime);
        }
    }
}
