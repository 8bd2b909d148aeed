// Stands in for the delivery client's storage service (/dl/storage): keeps each signed-in client's objects in an ObjectStore and answers the client's storage requests from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CALTADEX.Communication;
using CALTADEX.Data;
using CALTADEX.JSON;
using CALTADEX.Storage;

namespace DeliveryServer
{
    public class StorageService : IDeliveryService
    {
        private readonly string _data;
        private readonly Dictionary<Guid, ObjectStore> _stores = new Dictionary<Guid, ObjectStore>();
        private readonly Random _random = new Random();

        /// <summary>The filter fields of the orders page and the pickers that name no member of their records.</summary>
        private static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>
        {
            { "CreationDateFrom", "Date" }, { "CreationDateTo", "Date" },
            { "DepartureDateFrom", "SRCStartDate" }, { "DepartureDateTo", "SRCStartDate" },
            { "ArrivalDateFrom", "DSTStartDate" }, { "ArrivalDateTo", "DSTStartDate" },
            { "CustomerId", "Customer" },
        };

        public StorageService(string data)
        {
            _data = data;
        }

        public CommunicationResponse Answer(CommunicationRequest request)
        {
            var storage = request as StorageRequest;
            // The reply's type is named after the request's, as the client's Send finds it.
            var name = request.GetType().FullName;
            var type = storage == null ? null : request.GetType().Assembly.GetType(name.EndsWith("Request") ? name.Substring(0, name.Length - 7) + "Response" : name + "Response");
            if (type == null) return null;
            var response = (CommunicationResponse)Activator.CreateInstance(type);
            var client = RegistrationService.ClientOf(_data, storage.APIKey);
            if (client == null)
            {
                response.ErrorDescription = "Unknown API key: sign in again";
                return response;
            }
            lock (_stores)
            {
                ObjectStore store;
                if (!_stores.TryGetValue(client.Value, out store))
                    _stores[client.Value] = store = new ObjectStore(Path.Combine(_data, "objects", client.Value.ToString()));
                return Answer(storage, response, store, client.Value) ? response : null;
            }
        }

        private bool Answer(StorageRequest request, CommunicationResponse response, ObjectStore store, Guid client)
        {
            switch (request)
            {
                case SaveObjectsRequest r:
                    foreach (GuidDataObj obj in r.Objects)
                        ((SaveObjectsResponse)response).Objects.Add(Save(store, obj, false));
                    return true;
                case LoadObjectsRequest r:
                    // An object that isn't stored comes back empty (no id), as the client's cache reads a new one.
                    foreach (GuidDataRef reference in r.Refs)
                        ((LoadObjectsResponse)response).Objects.Add(store.Get(reference.Id) ?? (DataObj)Activator.CreateInstance(ObjType(reference)));
                    return true;
                case DeleteObjectRequest r:
                    store.Remove(((GuidDataRef)r.Ref).Id);
                    return true;
                case PagedRequest r:
                    // A limit of 0 is none (the planner and the service-area lists ask for every record).
                    var records = Rows(store, r.GetRecordType(), (r as GetEntitiesRequest)?.Kind, r.Filter, r.Sorting).Skip(r.Offset).Take(r.Limit > 0 ? r.Limit : int.MaxValue);
                    foreach (var row in records) ((PagedResponse)response).GetRecords().Add(row.Key);
                    return true;
                case GetDocumentsRequest r:
                    ((GetDocumentsResponse)response).Refs.AddRange(store.All<Document>(ObjType(r.Kind))
                        .Where(d => d.Active && (r.PeriodTo == DateTime.MinValue || d.Date >= r.PeriodFrom && d.Date <= r.PeriodTo))
                        .OrderBy(d => d.Date).ThenBy(d => d.AutoNumber).Select(d => (DocumentRef)d.GetRef()));
                    return true;
                case GetFolderRequest r:
                    Folder(store, r.Folder, r.FoldersOnly, false, ((GetFolderResponse)response).Parents, ((GetFolderResponse)response).Elements);
                    return true;
                case GetFolderByElementRequest r:
                    var folder = (EntityRef)r.Element.NewRef();
                    var element = store.Get(r.Element.Id) as HierarchicalEntity;
                    if (element != null) folder.Id = element.ParentRef.Id;
                    Folder(store, folder, r.FoldersOnly, true, ((GetFolderByElementResponse)response).Parents, ((GetFolderByElementResponse)response).Elements);
                    return true;
                case GetPlanningOrders r:
                    ((GetPlanningOrdersResponse)response).Orders.AddRange(PlanningOrders(store, r.CreationDateFrom, r.CreationDateTo, r.DepartureDateFrom, r.DepartureDateTo, r.ArrivalDateFrom, r.ArrivalDateTo)
                        .Select(o => (DeliveryOrderExRef)o.GetRef()));
                    return true;
                case GetPlanningOrdersStatistics r:
                    var orders = PlanningOrders(store, r.CreationDateFrom, r.CreationDateTo, r.DepartureDateFrom, r.DepartureDateTo, r.ArrivalDateFrom, r.ArrivalDateTo).ToList();
                    var statistics = (GetPlanningOrdersStatisticsResponse)response;
                    statistics.TotalOrders = orders.Count;
                    statistics.GeocodedOrders = orders.Count(o => o.GeoState == DeliveryOrderGeoState.FullyGeocoded);
                    statistics.NotGeocodedOrders = statistics.TotalOrders - statistics.GeocodedOrders;
                    return true;
                case GetAvailableVehicles:
                    ((GetAvailableVehiclesResponse)response).Vehicles.AddRange(store.All<Vehicle>()
                        .Where(v => v.Active && v.State == VehicleState.AvailableForPlanning).OrderBy(v => v.Name).Select(v => (VehicleRef)v.GetRef()));
                    return true;
                case GetServiceAreaVehicles r:
                    ((GetServiceAreaVehiclesResponse)response).Records.AddRange(store.All<ServiceAreaToVehicle>().Where(s => s.Active &&
                        (r.Area.IsEmpty || s.Area.Id == r.Area.Id) && (r.Vehicle.IsEmpty || s.Vehicle.Id == r.Vehicle.Id) && (!r.OnlyAssigned || s.Assigned)));
                    return true;
                case SetVehicleState r:
                    var vehicle = store.Get(r.Vehicle.Id) as Vehicle;
                    if (vehicle == null) response.ErrorDescription = "No such vehicle";
                    else { vehicle.State = r.State; store.Put(vehicle); }
                    return true;
                case SetDeliveryOrderState r:
                    var order = store.Get(r.Order.Id) as DeliveryOrderEx;
                    if (order == null) response.ErrorDescription = "No such order";
                    else { order.State = r.State; store.Put(order); }
                    return true;
                case ImportDataRequest r:
                    Import(store, r, (ImportDataResponse)response);
                    return true;
                case GenerateOrderRequest r:
                    ((GenerateOrderResponse)response).Order = (DeliveryOrderExRef)Generate(store, r).GetRef();
                    return true;
                case DumpJamAreas:
                    // The jam areas in one file, for a router that reads them.
                    var dump = new JamAreasDump();
                    dump.Areas.AddRange(store.All<JamArea>().Where(a => a.Active));
                    File.WriteAllText(Path.Combine(_data, "jamareas-" + client + ".json"), Serializer.SerializeToString(dump, true));
                    return true;
            }
            return false;
        }

        /// <summary>Stores an object the client sends; an order keeps its state and gets the address state of its tasks.</summary>
        private static GuidDataObj Save(ObjectStore store, GuidDataObj obj, bool import)
        {
            if (obj.Id == Guid.Empty) obj.Id = Guid.NewGuid();
            var order = obj as DeliveryOrderEx;
            if (order != null)
            {
                var stored = store.Get(order.Id) as DeliveryOrderEx;
                if (stored != null) order.State = stored.State;
                // The order's own CalcGeoState reads the task list that the wire doesn't carry: its primary tasks.
                order.Tasks = new List<DeliveryTask>(order.PrimaryTasks);
                order.CalcGeoState();
                foreach (var task in order.PrimaryTasks) task.Order.CopyFrom(order);
            }
            if (import) return store.Import(obj, obj is DeliveryOrderEx);
            store.Put(obj);
            return obj;
        }

        /// <summary>The records of a list of the record type, one a stored object, filtered and sorted as asked (each with its object).</summary>
        private static IEnumerable<KeyValuePair<object, GuidDataObj>> Rows(ObjectStore store, Type recordType, EntityRef kind, Filter filter, Sorting sorting)
        {
            var reference = recordType.GetProperties().First(p => typeof(GuidDataRef).IsAssignableFrom(p.PropertyType));
            var rows = store.All<GuidDataObj>(ObjType(kind ?? (DataRef)Activator.CreateInstance(reference.PropertyType))).Where(o => o.Active)
                .Select(o => new KeyValuePair<object, GuidDataObj>(Record(store, recordType, o), o)).ToList()
                .Where(row => filter.Operands.All(f => Match(Value(row, f.FieldName), f)));
            var fields = sorting.Fields.Where(f => f.Direction != SortingField.SortingDirection.None).ToList();
            if (fields.Count == 0)
                fields.Add(new SortingField { FieldName = Member(recordType, "AutoNumber") != null ? "AutoNumber" : "Name", Direction = SortingField.SortingDirection.Ascending });
            IOrderedEnumerable<KeyValuePair<object, GuidDataObj>> sorted = null;
            foreach (var field in fields)
            {
                Func<KeyValuePair<object, GuidDataObj>, object> key = row => Comparable(Value(row, field.FieldName));
                bool descending = field.Direction == SortingField.SortingDirection.Descending;
                sorted = sorted == null ? (descending ? rows.OrderByDescending(key, Order) : rows.OrderBy(key, Order))
                    : (descending ? sorted.ThenByDescending(key, Order) : sorted.ThenBy(key, Order));
            }
            return sorted;
        }

        /// <summary>
        /// A record of the list for an object: its reference, and each other member from the object's member of
        /// that name (an order's SRC.../DST... from its loading/unloading task; a reference given as text by the
        /// name of what it refers to).
        /// </summary>
        private static object Record(ObjectStore store, Type recordType, GuidDataObj obj)
        {
            var record = Activator.CreateInstance(recordType);
            foreach (var member in recordType.GetMembers().Where(m => m is PropertyInfo p && p.CanWrite || m is FieldInfo))
            {
                var type = member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
                var value = typeof(DataRef).IsAssignableFrom(type) ? obj.GetRef() : Value(obj, member.Name);
                if (type == typeof(string) && value is GuidDataRef)
                    value = (store.Get(((GuidDataRef)value).Id) as Entity)?.PublicName;
                if (value == null || !type.IsInstanceOfType(value)) continue;
                if (member is PropertyInfo) ((PropertyInfo)member).SetValue(record, value);
                else ((FieldInfo)member).SetValue(record, value);
            }
            return record;
        }

        /// <summary>The value a filter or sorting field names: the record's member, else its object's.</summary>
        private static object Value(KeyValuePair<object, GuidDataObj> row, string field)
        {
            string alias;
            if (Aliases.TryGetValue(field, out alias)) field = alias;
            return Member(row.Key.GetType(), field) != null ? Value(row.Key, field) : Value(row.Value, field);
        }

        private static object Value(object obj, string path)
        {
            var order = obj as DeliveryOrderEx;
            if (order != null && (path.StartsWith("SRC") || path.StartsWith("DST")))
            {
                var type = (path.StartsWith("SRC") ? DeliveryTaskType.GetLoadingTaskType() : DeliveryTaskType.GetUnloadingTaskType()).Id;
                obj = order.PrimaryTasks.FirstOrDefault(t => t.Type.Id == type);
                path = path.Substring(3);
                path = path == "Point" ? "DeliveryPoint" : path == "Adr" ? "ADR.Raw" : path == "Loc" ? "ADR.Location" : path;
            }
            foreach (var name in path.Split('.'))
            {
                var member = obj == null ? null : Member(obj.GetType(), name);
                if (member == null) return null;
                obj = member is FieldInfo ? ((FieldInfo)member).GetValue(obj) : ((PropertyInfo)member).GetValue(obj);
            }
            return obj;
        }

        private static MemberInfo Member(Type type, string name)
        {
            return (MemberInfo)type.GetField(name) ?? type.GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
        }

        private static Type ObjType(DataRef reference)
        {
            return reference.GetType().Assembly.GetType(reference.GetObjTypeName());
        }

        /// <summary>A value as filters and sorting compare it: a reference by its id, a state by its number.</summary>
        private static object Comparable(object value)
        {
            if (value is GuidDataRef) return ((GuidDataRef)value).Id;
            if (value is Enum) return Convert.ToInt32(value);
            return value;
        }

        private static readonly IComparer<object> Order = Comparer<object>.Create((a, b) =>
            a is string || b is string ? string.Compare(a as string, b as string, StringComparison.OrdinalIgnoreCase)
            : a == null || b == null ? (a == null ? 0 : 1) - (b == null ? 0 : 1) : Comparer.Default.Compare(a, b));

        private static bool Match(object value, FilterOperand operand)
        {
            value = Comparable(value);
            object wanted;
            if (value == null || value is string)
            {
                string text = (string)value ?? "", part = operand.StringValue ?? "";
                switch (operand.Operator)
                {
                    case FilterOperand.Operators.Contains: return text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
                    case FilterOperand.Operators.DoesNotContain: return text.IndexOf(part, StringComparison.OrdinalIgnoreCase) < 0;
                    case FilterOperand.Operators.StartsWith: return text.StartsWith(part, StringComparison.OrdinalIgnoreCase);
                    case FilterOperand.Operators.DoesNotStartWith: return !text.StartsWith(part, StringComparison.OrdinalIgnoreCase);
                    case FilterOperand.Operators.EndsWith: return text.EndsWith(part, StringComparison.OrdinalIgnoreCase);
                    case FilterOperand.Operators.DoesNotEndWith: return !text.EndsWith(part, StringComparison.OrdinalIgnoreCase);
                }
                value = text;
                wanted = part;
            }
            else if (value is Guid) wanted = operand.GuidValue;
            else if (value is DateTime) wanted = operand.DateValue;
            else if (value is int) wanted = operand.IntegerValue;
            else
            {
                value = Convert.ToDouble(value);
                wanted = operand.NumberValue;
            }
            int c = Order.Compare(value, wanted);
            switch (operand.Operator)
            {
                case FilterOperand.Operators.Equals: return c == 0;
                case FilterOperand.Operators.NotEquals: return c != 0;
                case FilterOperand.Operators.GreaterThan: return c > 0;
                case FilterOperand.Operators.GreaterThanOrEqual: return c >= 0;
                case FilterOperand.Operators.LessThan: return c < 0;
                case FilterOperand.Operators.LessThanOrEqual: return c <= 0;
            }
            return false;
        }

        /// <summary>A folder's elements (of the folder reference's type) and the folders above it, the top first.</summary>
        private static void Folder(ObjectStore store, EntityRef folder, bool foldersOnly, bool withFolder, List<EntityRef> parents, List<EntityRef> elements)
        {
            var id = folder.Id;
            for (int depth = 0; id != Guid.Empty && depth < 100; depth++)
            {
                var parent = store.Get(id) as HierarchicalEntity;
                if (parent == null) break;
                if (id != folder.Id || withFolder) parents.Insert(0, (EntityRef)parent.GetRef());
                id = parent.ParentRef.Id;
            }
            elements.AddRange(store.All<Entity>(ObjType(folder))
                .Where(e => e.Active && (!(e is HierarchicalEntity h) || h.ParentRef.Id == folder.Id && (!foldersOnly || h.IsFolder)))
                .OrderBy(e => !(e is HierarchicalEntity h && h.IsFolder)).ThenBy(e => e.Name, StringComparer.OrdinalIgnoreCase).Select(e => (EntityRef)e.GetRef()));
        }

        /// <summary>The orders ready for planning within the dates (a date left unset bounds nothing).</summary>
        private static IEnumerable<DeliveryOrderEx> PlanningOrders(ObjectStore store, DateTime creationFrom, DateTime creationTo, DateTime departureFrom, DateTime departureTo, DateTime arrivalFrom, DateTime arrivalTo)
        {
            var filter = new Filter();
            filter.Add("CreationDateFrom", FilterOperand.Operators.GreaterThanOrEqual, creationFrom);
            filter.Add("CreationDateTo", FilterOperand.Operators.LessThanOrEqual, creationTo);
            filter.Add("DepartureDateFrom", FilterOperand.Operators.GreaterThanOrEqual, departureFrom);
            filter.Add("DepartureDateTo", FilterOperand.Operators.LessThanOrEqual, departureTo);
            filter.Add("ArrivalDateFrom", FilterOperand.Operators.GreaterThanOrEqual, arrivalFrom);
            filter.Add("ArrivalDateTo", FilterOperand.Operators.LessThanOrEqual, arrivalTo);
            return Rows(store, typeof(GetDeliveryOrdersExResponse.DeliveryOrderData), null, filter, new Sorting())
                .Select(row => (DeliveryOrderEx)row.Value).Where(o => o.State == DeliveryOrderState.ReadyForPlanning);
        }

        /// <summary>
        /// One line of an order import: the client's importers fill an ImportDataRow, whose order is stored with the
        /// customers, delivery points, driver and vehicle it names (each matched by its name to a stored one).
        /// A line with an error stores nothing.
        /// </summary>
        private static void Import(ObjectStore store, ImportDataRequest request, ImportDataResponse response)
        {
            var row = new ImportDataRow();
            row.CreateData();
            // The importers read dates in the current culture: the client's (its App sets ru-RU), which wrote them.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            foreach (var importer in request.Data)
            {
                try
                {
                    importer.Set(row, importer.Prepare(importer.Value ?? ""));
                }
                catch (Exception e)
                {
                    response.Errors.Add(new ImportDataResponse.Error { Importer = importer, Text = e.Message });
                }
            }
            Thread.CurrentThread.CurrentCulture = culture;
            if (response.Errors.Count > 0) return;

            var driver = (Driver)row.Driver.Data;
            driver.PackBeforeSave();
            if (driver.CanImport) response.Driver = (DriverRef)store.Import(driver, false).GetRef();
            var vehicle = (Vehicle)row.Vehicle.Data;
            if (vehicle.CanImport)
            {
                if (!response.Driver.IsEmpty) vehicle.Driver.CopyFrom(response.Driver);
                response.Vehicle = (VehicleRef)store.Import(vehicle, false).GetRef();
            }

            var order = (DeliveryOrderEx)row.DeliveryOrder.Data;
            if (!order.CanImport && !order.PrimaryTasks.Any(t => !string.IsNullOrWhiteSpace(t.ADR.Raw) || !t.ADR.Location.IsEmpty || !t.Customer.IsEmpty))
                return;
            var customers = new[] { row.DepartureCustomer, row.ArrivalCustomer };
            for (int i = 0; i < order.PrimaryTasks.Count && i < customers.Length; i++)
            {
                var task = order.PrimaryTasks[i];
                if (customers[i].Data.CanImport) task.Customer.CopyFrom(store.Import((GuidDataObj)customers[i].Data, false));
                // A point named in the line is stored at the task's address; one given by its id stays if it is stored.
                var point = task.DeliveryPoint.Data as DeliveryPoint;
                if (point != null && point.Id == task.DeliveryPoint.Id && point.CanImport)
                {
                    point.Customer.CopyFrom(task.Customer);
                    point.ADR.CopyFrom(task.ADR);
                    task.DeliveryPoint.CopyFrom(store.Import(point, false));
                }
                else if (!(store.Get(task.DeliveryPoint.Id) is DeliveryPoint)) task.DeliveryPoint.Clear();
            }
            Save(store, order, true);
            response.Order = (DeliveryOrderExRef)order.GetRef();
            response.GeoState = order.GeoState;
        }

        /// <summary>A test order: loaded at the consignor's place, unloaded at a random point of the area.</summary>
        private DeliveryOrderEx Generate(ObjectStore store, GenerateOrderRequest request)
        {
            var consignor = string.IsNullOrWhiteSpace(request.Consignor) ? null : store.Import(new Customer { Id = Guid.NewGuid(), Name = request.Consignor }, false);
            var order = new DeliveryOrderEx { Id = Guid.NewGuid(), ExternalId = request.ExternalId, Date = request.Date };
            var location = new GeoPoint(
                request.BottomRight.Lat + _random.NextDouble() * (request.TopLeft.Lat - request.BottomRight.Lat),
                request.TopLeft.Lon + _random.NextDouble() * (request.BottomRight.Lon - request.TopLeft.Lon));
            foreach (var loading in new[] { true, false })
            {
                var task = new DeliveryTask { Id = Guid.NewGuid(), Index = order.PrimaryTasks.Count, StartDate = request.Date, EndDate = request.Date };
                task.Type.CopyFrom(loading ? DeliveryTaskType.GetLoadingTaskType() : DeliveryTaskType.GetUnloadingTaskType());
                task.ADR.Raw = loading ? request.ConsignorAddress : string.Format(CultureInfo.InvariantCulture, "{0:F6}, {1:F6}", location.Lat, location.Lon);
                task.ADR.Location = loading ? request.ConsignorLocation : location;
                task.ADR.LocSetManually = true;
                if (loading && consignor != null) task.Customer.CopyFrom(consignor);
                order.PrimaryTasks.Add(task);
            }
            return (DeliveryOrderEx)Save(store, order, true);
        }
    }
}
