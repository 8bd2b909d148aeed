/*
 * Solves a one-vehicle tour that starts and ends at a depot over five points with the greedy
 * algorithm. It checks that every order appears exactly once and recomputes the cost by summing
 * the router's fastest-route seconds along the tour.
 */
using System;
using System.Linq;
using CALTADEX.Data;
using CALTADEX.Optimizer;
using Xunit;

public class TspSolverTests
{
    [Fact]
    public void GreedyTourVisitsEachPointOnceAndCostsTheSumOfItsLegs()
    {
        var Depot = new GeoPoint(59.93, 30.31);
        var Statement = new TSPStatement();
        Statement.Vehicles.Add(new TSPVehicle { StartLocation = Depot, EndLocation = Depot });
        foreach (var P in new[] { new GeoPoint(59.95, 30.40), new GeoPoint(59.90, 30.25), new GeoPoint(59.97, 30.30), new GeoPoint(59.92, 30.45), new GeoPoint(59.88, 30.35) })
            Statement.Orders.Add(new TSPOrder { Id = Guid.NewGuid(), Location = P });

        var Router = new Router();
        var Tour = (GreedySolution)new GeneticSolver { Algorithm = new Greedy { Router = Router } }.Solve(Statement);

        Assert.Equal(Statement.Orders.Select(o => o.Id).OrderBy(g => g), Tour.Orders.Select(o => o.Id).OrderBy(g => g));
        var Legs = 0.0;
        var From = Depot;
        foreach (var Order in Tour.Orders) { Legs += Router.GetFastRoute(From, Order.Location).TotalSeconds; From = Order.Location; }
        Legs += Router.GetFastRoute(From, Depot).TotalSeconds;
        // Depot to each order in tour order, then back to the depot, must equal the reported cost
        // to six decimal places.
        Assert.Equal(Legs, Tour.Cost, 6);
        Assert.True(Tour.Cost > 0);
    }
}
