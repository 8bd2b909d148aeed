/*
 * Drives the client's login, storage and listing requests, built as its pages build them, against
 * a delivery server hosted in-process on a free loopback port. Each test gets a fresh temporary
 * folder whose users.txt lists one login;password pair, plus a host serving that folder. One test
 * also checks, without any server, that copying an inactive Vehicle keeps it inactive. The storage
 * test restarts the host on the same folder and URL, so what it reads back must have come from the
 * data folder. Call blocks on a request's callback and rethrows any error it reports.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CALTADEX.Communication;
using CALTADEX.Data;
using CALTADEX.Registrator;
using CALTADEX.Storage;
using DeliveryServer;
using Xunit;

// The client's own requests, sent as its pages send them, against the delivery server stand-in on a free local port.
public class DeliveryStorageTests : IDisposable
{
    readonly string Data = Path.Combine(Path.GetTempPath(), "delivery-" + Guid.NewGuid());
    readonly string Url;
    DeliveryServerHost Host;

    public DeliveryStorageTests()
    {
        Directory.CreateDirectory(Data);
        File.WriteAllText(Path.Combine(Data, "users.txt"), "# login;password\ndemo@demo.example;secret\n");
        var Free = new TcpListener(IPAddress.Loopback, 0);
        Free.Start();
        Url = "http://localhost:" + ((IPEndPoint)Free.LocalEndpoint).Port + "/";
        Free.Stop();
        // Host is not readonly because the storage test replaces it with a restarted server, and
        // Dispose then stops whichever host is current.
        Host = new DeliveryServerHost(new[] { Url }, DeliveryServer.Program.Services(Data));
    }

    public void Dispose()
    {
        Host.Dispose();
        Directory.Delete(Data, true);
    }

    /// <summary>
    /// Unlike a plain assertion, Call rethrows the callback's error so that a test can expect it.
    /// Assert.Throws&lt;Exception&gt; below matches only when the error's type is exactly
    /// Exception.
    /// </summary>
    static T Call<T>(Action<Action<T, Exception>> Send) where T : CommunicationResponse
    {
        var Done = new ManualResetEvent(false);
        T Response = null;
        Exception Error = null;
        Send((r, e) => { Response = r; Error = e; Done.Set(); });
        Assert.True(Done.WaitOne(20000));
        if (Error != null) throw Error;
        return Response;
    }

    LoginResponse Login(string Password)
    {
        var Rq = new LoginRequest { Url = Url + "dl/reg", Login = "Demo@demo.example", Password = Password };
        return Call<LoginResponse>(Rq.Send);
    }

    [Fact]
    public void ListedUserGetsAStableKeyAndAWrongPasswordIsRefused()
    {
        var First = Login("secret");
        Assert.NotEqual(Guid.Empty, First.APIKey);
        Assert.NotEqual(Guid.Empty, First.ClientId);
        // Logging in twice with the same password returns the same APIKey.
        Assert.Equal(First.APIKey, Login("secret").APIKey);
        // The Login page reads an empty key as a wrong login or password.
        Assert.Equal(Guid.Empty, Login("wrong").APIKey);
    }

    [Fact]
    public void CopySentForAnInactiveVehicleStaysInactive()
    {
        // StorageCache.Save sends a copy made this way.
        var Inactive = new Vehicle { Id = Guid.NewGuid(), Name = "A 123 BC", Active = false };
        var Sent = Inactive.NewObj();
        // The copy comes from NewObj and is filled by CopyFrom, and Active must still be false
        // afterwards.
        Sent.CopyFrom(Inactive);
        Assert.False(((Vehicle)Sent).Active);
    }

    [Fact]
    public void SavedOrderIsListedOnTheOrdersPageAndLoadedBackAfterARestart()
    {
        var Key = Login("secret").APIKey;
        var Order = new DeliveryOrderEx { Id = Guid.NewGuid(), ExternalId = "A-1002", Date = new DateTime(2024, 3, 6), Weight = 80 };
        var Arrival = new DeliveryTask { Id = Guid.NewGuid(), StartDate = Order.Date };
        Arrival.Type.CopyFrom(DeliveryTaskType.GetUnloadingTaskType());
        Arrival.ADR.Raw = "Moscow, Arbat 12";
        Order.PrimaryTasks.Add(Arrival);
        var Save = new SaveObjectsRequest { Url = Url + "dl/storage", APIKey = Key };
        Save.Objects.Add(Order);
        Save.Objects.Add(new Vehicle { Id = Guid.NewGuid(), Name = "A 123 BC" });
        // The order is the first object sent, and in a fresh store its AutoNumber comes back as 1.
        Assert.Equal(1, ((Document)Call<SaveObjectsResponse>(Save.Send).Objects[0]).AutoNumber);

        Host.Dispose();
        // The new host reads the same Data folder, so the order and vehicle are found only if the
        // server kept them there.
        Host = new DeliveryServerHost(new[] { Url }, DeliveryServer.Program.Services(Data));

        // As the orders page asks: its first page, filtered to the orders not geocoded (no location given).
        var List = new GetDeliveryOrdersExRequest { Url = Url + "dl/storage", APIKey = Key, Limit = 30 };
        List.Filter.Add("GeoState", FilterOperand.Operators.EqualTo, (int)DeliveryOrderGeoState.NotGeocoded);
        var Record = Assert.Single(Call<GetDeliveryOrdersExResponse>(List.Send).Records);
        Assert.Equal("A-1002", Record.ExternalId);
        // DSTAdr in the listing is the ADR.Raw of the order's primary task.
        Assert.Equal("Moscow, Arbat 12", Record.DSTAdr);
        // With a second GeoState condition for FullyGeocoded added to the same filter, the saved
        // order no longer matches.
        List.Filter.Add("GeoState", FilterOperand.Operators.EqualTo, (int)DeliveryOrderGeoState.FullyGeocoded);
        Assert.Empty(Call<GetDeliveryOrdersExResponse>(List.Send).Records);

        // As the planner and the service-area page ask for vehicles and areas: a limit of 0 is every record.
        var Vehicles = new GetEntitiesRequest { Url = Url + "dl/storage", APIKey = Key, Kind = new VehicleRef(), Limit = 0 };
        Assert.Equal("A 123 BC", Assert.Single(Call<GetEntitiesResponse>(Vehicles.Send).Records).Name);

        var Load = new LoadObjectsRequest { Url = Url + "dl/storage", APIKey = Key };
        // Record.DeliveryOrder is the reference that lets LoadObjects fetch the full order with
        // its tasks.
        Load.Refs.Add(Record.DeliveryOrder);
        var Loaded = (DeliveryOrderEx)Call<LoadObjectsResponse>(Load.Send).Objects.Single();
        Assert.Equal(80.0, Loaded.Weight);
        Assert.Equal("Moscow, Arbat 12", Loaded.PrimaryTasks.Single().ADR.Raw);

        // A key no user holds reads nothing.
        Load.APIKey = Guid.NewGuid();
        Assert.Throws<Exception>(() => Call<LoadObjectsResponse>(Load.Send));
    }
}
