using System;
using System.Linq;
using CALTADEX.Data;
using CALTADEX.Storage;
using Xunit;

// The route editor's stops, as orders are added to a route.
public class DeliveryRouteEditorTests
{
    static DeliveryOrderExRef Order(double FromLat, double ToLat)
    {
        var Row = new ImportDataRow();
        Row.CreateData();
        Row.DeliveryOrder.DepartureTask.ADR.Location = new GeoPoint(FromLat, 30.31);
        Row.DeliveryOrder.ArrivalTask.ADR.Location = new GeoPoint(ToLat, 30.31);
        foreach (var Task in Row.DeliveryOrder.PrimaryTasks) Task.Order = Row.DeliveryOrder;
        return Row.DeliveryOrder;
    }

    // An order picked up at the first order's drop-off and dropped at its pickup gets a new stop after the pickup.
    [Fact]
    public void DropOffIsNeverPlannedBeforeItsPickup()
    {
        var Route = new DeliveryRouteRef { Id = Guid.NewGuid() };
        Route.CreateData();
        var Editor = new DeliveryRouteEditor(Route);
        Editor.AddOrder(Order(59.93, 59.95));
        var Back = Order(59.95, 59.93);
        Editor.AddOrder(Back);
        var Stops = Editor.DR.PlannedRoute;
        Assert.Equal(1, Stops.FindIndex(p => p.Tasks.Any(t => t.Id == Back.DepartureTask.Id)));
        Assert.Equal(2, Stops.FindIndex(p => p.Tasks.Any(t => t.Id == Back.ArrivalTask.Id)));
    }
}
