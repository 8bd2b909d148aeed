/*
 * Checks that the JSON serializer wraps a request or response in an object keyed by a type tag and
 * reads it back as the same type. Filter operators, dates, sorting and a list of mixed message
 * types must all survive the round trip. This must also hold when a header block precedes the
 * JSON, or when the reply carries only an error.
 */
using System;
using CALTADEX.Data;
using CALTADEX.JSON;
using CALTADEX.Optimizer;
using CALTADEX.Storage;
using Xunit;

public class JsonRoundTripTests
{
    [Fact]
    public void RequestAndResponseRoundTripThroughTheTypeResolver()
    {
        // SerializationAssembly is a static setting. It must name the assembly holding the tagged
        // types before Deserialize can turn a tag back into a class.
        Serializer.SerializationAssembly = typeof(TypeResolver).Assembly;
        var When = new DateTime(2024, 3, 5, 14, 30, 15);

        var Request = new GetVehiclesRequest();
        Request.Filter.Add("Created", FilterOperand.Operators.GreaterThan, When);
        Request.Sorting["Name"] = SortingField.SortingDirection.Descending;
        var Text = Serializer.SerializeToString(Request, true);
        Assert.StartsWith("{\"TL_Storage_GetVehiclesRequest\":", Text);
        var Back = (GetVehiclesRequest)Serializer.Deserialize(Text);
        Assert.Equal(FilterOperand.Operators.GreaterThan, Back.Filter.Operands[0].Operator);
        Assert.Equal(When, Back.Filter.Operands[0].DateValue);
        Assert.Equal(SortingField.SortingDirection.Descending, Back.Sorting["Name"]);

        var Response = new GetOptimizationLogResponse();
        Response.Messages.Add(new FixRoute { Id = 7, StartTime = When, Orders = { 1, 2 } });
        Response.Messages.Add(new NewRoute { Id = 9 });
        var Reply = (GetOptimizationLogResponse)Serializer.Deserialize(
            "Content-Type: text/plain; charset=UTF-8\r\n\r\n" + Serializer.SerializeToString(Response, true));
        var Fix = Assert.IsType<FixRoute>(Reply.Messages[0]);
        Assert.Equal(When, Fix.StartTime);
        Assert.Equal(new long[] { 1, 2 }, Fix.Orders);
        Assert.Equal(9, Assert.IsType<NewRoute>(Reply.Messages[1]).Id);
        Assert.True(string.IsNullOrWhiteSpace(Reply.ErrorDescription));

        var Error = (GetOptimizationLogResponse)Serializer.Deserialize(
            "{\"TL_Optimizer_GetOptimizationLogResponse\":{\"ErrorDescription\":\"Task not found\"}}");
        Assert.Equal("Task not found", Error.ErrorDescription);
        // A reply carrying only ErrorDescription still yields an empty Messages list, not null.
        Assert.Empty(Error.Messages);
    }
}
