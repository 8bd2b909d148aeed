/*
 * Serialize and Deserialize pairs that map several data types to JSON objects, one ISerializer
 * class per type. Each Serialize casts its object, opens a JSON object, writes each key before its
 * value, and closes the object. Reference members are written only when non-null, while members
 * written through WriteGuid, WriteBool, WriteInteger, WriteDouble or WriteTimeSpan are written on
 * every call. Nested objects and array elements go to whatever serializer the ITypeResolver
 * returns for their declared type, so the resolver needs one for each such type. Each Deserialize
 * starts from a new instance, matches keys by name in any order, and skips unknown ones, so
 * members left out on write keep their constructor values on read.
 */
using CALTADEX.Data;

namespace CALTADEX.JSON {
    public class TL_Data_Track : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws InvalidCastException if Obj is not a Track; every Serialize in this
            // file begins the same way for its own type.
            Track item = (Track)Obj;
            Writer.OpenObject();
            // A null Points list leaves the key out entirely, while a non-null empty list is
            // written as an empty array, so a reader can tell the two apart.
            if(item.Points != null)
            {
                Writer.WriteKey("Points");
                Writer.OpenArray();
                // The element serializer is resolved once per array, before the loop, not once per
                // point.
                ISerializer pointSerializer = TypeResolver.GetSerializer(typeof(TrackPoint));
                foreach(TrackPoint point in item.Points)
                {
                    // WriteArrayElement marks the start of each element before the element's own
                    // serializer writes its object, so the nested call must write exactly one
                    // value.
                    Writer.WriteArrayElement();
                    pointSerializer.Serialize(point, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            // Duration and Distance have no null check and are written even when they hold zero
            // values.
            Writer.WriteKey("Duration");
            Writer.WriteTimeSpan(item.Duration);
            Writer.WriteKey("Distance");
            Writer.WriteDouble(item.Distance);
            if(item.IntermediatePoints != null)
            {
                Writer.WriteKey("IntermediatePoints");
                Writer.OpenArray();
                // Same pattern as Points: one resolver lookup per array, and WriteArrayElement
                // before each element.
                ISerializer intermediatePointSerializer = TypeResolver.GetSerializer(typeof(TrackIntermediatePoint));
                foreach(TrackIntermediatePoint intermediatePoint in item.IntermediatePoints)
                {
                    Writer.WriteArrayElement();
                    intermediatePointSerializer.Serialize(intermediatePoint, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // A key missing from the input leaves that member as the Track constructor set it.
            Track item = new Track();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Points":
                        // FindArray moves to the array value; FindFirstArrayValue returns false
                        // for an empty array, in which case nothing is added and no serializer is
                        // looked up.
                        Reader.FindArray();
                        if(Reader.FindFirstArrayValue())
                        {
                            ISerializer trackPointSerializer = TypeResolver.GetSerializer(typeof(TrackPoint));
                            do
                            {
                                // Each point is appended to the Points list that already exists on
                                // the new Track, so Points must be non-null after construction or
                                // Add throws NullReferenceException. If the input holds the Points
                                // key twice, the second array's points are appended after the
                                // first rather than replacing them; the loop ends once
                                // FindNextArrayValue reports no further element.
                                item.Points.Add((TrackPoint)trackPointSerializer.Deserialize(Reader, TypeResolver));
                            }
                            while(Reader.FindNextArrayValue());
                        }
                        break;
                    case "Duration":
                        // A scalar key that appears twice is simply assigned again, so the last
                        // value wins, unlike the array keys.
                        item.Duration = Reader.GetTimeSpan();
                        break;
                    case "Distance":
                        item.Distance = Reader.GetDouble();
                        break;
                    case "IntermediatePoints":
                        Reader.FindArray();
                        if(Reader.FindFirstArrayValue())
                        {
                            ISerializer trackIntermediatePointSerializer = TypeResolver.GetSerializer(typeof(TrackIntermediatePoint));
                            do
                            {
                                // Like Points, intermediate points are appended to the existing
                                // IntermediatePoints list, so a repeated key accumulates elements
                                // and the list must be non-null after construction.
                                item.IntermediatePoints.Add((TrackIntermediatePoint)trackIntermediatePointSerializer.Deserialize(Reader, TypeResolver));
                            }
                            while(Reader.FindNextArrayValue());
                        }
                        break;
                    default:
                        // Skipping the whole value of an unrecognised key keeps the reader in step
                        // with the object, so input with extra members still loads.
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    public class TL_Data_City : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            City item = (City)Obj;
            Writer.OpenObject();
            // Country and Boundary are nested objects written by their own resolved serializers;
            // the key is written first so the nested object becomes its value.
            if(item.Country != null)
            {
                Writer.WriteKey("Country");
                TypeResolver.GetSerializer(typeof(CountryRef)).Serialize(item.Country, Writer, TypeResolver);
            }
            if(item.Boundary != null)
            {
                Writer.WriteKey("Boundary");
                TypeResolver.GetSerializer(typeof(Polygon)).Serialize(item.Boundary, Writer, TypeResolver);
            }
            if(item.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(item.Name);
            }
            // Id, Active and Version are written unconditionally in this order; the order is not
            // needed for reading, since Deserialize matches keys by name.
            Writer.WriteKey("Id");
            Writer.WriteGuid(item.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(item.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(item.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            City item = new City();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Country":
                        // The serializer resolved for CountryRef reads the whole nested value from
                        // the reader's current position, and its object result is cast back; a
                        // serializer returning another type would make the cast throw
                        // InvalidCastException.
                        item.Country = (CountryRef)TypeResolver.GetSerializer(typeof(CountryRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Boundary":
                        item.Boundary = (Polygon)TypeResolver.GetSerializer(typeof(Polygon)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Name":
                        item.Name = Reader.GetString();
                        break;
                    case "Id":
                        item.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        item.Active = Reader.GetBool();
                        break;
                    case "Version":
                        item.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    public class TL_Data_RouteOrderLine : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            RouteOrderLine item = (RouteOrderLine)Obj;
            Writer.OpenObject();
            // Route and Order are written through the serializers resolved for DeliveryRouteRef
            // and DeliveryOrderExRef, and each is omitted when null.
            if(item.Route != null)
            {
                Writer.WriteKey("Route");
                TypeResolver.GetSerializer(typeof(DeliveryRouteRef)).Serialize(item.Route, Writer, TypeResolver);
            }
            if(item.Order != null)
            {
                Writer.WriteKey("Order");
                TypeResolver.GetSerializer(typeof(DeliveryOrderExRef)).Serialize(item.Order, Writer, TypeResolver);
            }
            // RouteActive, Index, Id, Active and Version have no null check and are written on
            // every call; Index is written with WriteInteger and read back with GetInteger.
            Writer.WriteKey("RouteActive");
            Writer.WriteBool(item.RouteActive);
            Writer.WriteKey("Index");
            Writer.WriteInteger(item.Index);
            Writer.WriteKey("Id");
            Writer.WriteGuid(item.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(item.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(item.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            RouteOrderLine item = new RouteOrderLine();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Route":
                        // Route and Order are read through the same resolved types used on write,
                        // so the nested JSON shape must match what those serializers produce.
                        item.Route = (DeliveryRouteRef)TypeResolver.GetSerializer(typeof(DeliveryRouteRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Order":
                        item.Order = (DeliveryOrderExRef)TypeResolver.GetSerializer(typeof(DeliveryOrderExRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "RouteActive":
                        item.RouteActive = Reader.GetBool();
                        break;
                    case "Index":
                        item.Index = Reader.GetInteger();
                        break;
                    case "Id":
                        item.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        item.Active = Reader.GetBool();
                        break;
                    case "Version":
                        item.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    /// <summary>
    /// Writes only Id and Version, both unconditionally, so the output always carries the two keys.
    /// </summary>
    public class TL_Data_ServiceAreaRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            ServiceAreaRef item = (ServiceAreaRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(item.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(item.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // Input lacking Id or Version leaves that member at the value set by the
            // ServiceAreaRef constructor.
            ServiceAreaRef item = new ServiceAreaRef();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Id":
                        item.Id = Reader.GetGuid();
                        break;
                    case "Version":
                        item.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    public class TL_Data_ServiceArea : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            ServiceArea item = (ServiceArea)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Type");
            // Type is written as a string: the resolver turns the enum value into a name, and
            // Deserialize maps that name back with GetEnumValue, so the JSON carries names rather
            // than numbers.
            Writer.WriteString(TypeResolver.GetEnumName(typeof(ServiceArea.Types), item.Type));
            if(item.Area != null)
            {
                Writer.WriteKey("Area");
                TypeResolver.GetSerializer(typeof(Polygon)).Serialize(item.Area, Writer, TypeResolver);
            }
            // ParentRef is written with the serializer resolved for EntityRef and omitted when
            // null; Area likewise uses the Polygon serializer.
            if(item.ParentRef != null)
            {
                Writer.WriteKey("ParentRef");
                TypeResolver.GetSerializer(typeof(EntityRef)).Serialize(item.ParentRef, Writer, TypeResolver);
            }
            // IsFolder is written on every call, before Name, which is omitted when null.
            Writer.WriteKey("IsFolder");
            Writer.WriteBool(item.IsFolder);
            if(item.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(item.Name);
            }
            Writer.WriteKey("Id");
            Writer.WriteGuid(item.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(item.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(item.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            ServiceArea item = new ServiceArea();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Type":
                        // GetEnumValue returns object, which is cast to ServiceArea.Types; the
                        // string read here must be a name the resolver knows for that enum for the
                        // conversion to work.
                        item.Type = (ServiceArea.Types)TypeResolver.GetEnumValue(typeof(ServiceArea.Types), Reader.GetString());
                        break;
                    case "Area":
                        item.Area = (Polygon)TypeResolver.GetSerializer(typeof(Polygon)).Deserialize(Reader, TypeResolver);
                        break;
                    case "ParentRef":
                        item.ParentRef = (EntityRef)TypeResolver.GetSerializer(typeof(EntityRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "IsFolder":
                        item.IsFolder = Reader.GetBool();
                        break;
                    case "Name":
                        item.Name = Reader.GetString();
                        break;
                    case "Id":
                        item.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        item.Active = Reader.GetBool();
                        break;
                    case "Version":
                        item.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    public class TL_Data_ServiceAreaToVehicle : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            ServiceAreaToVehicle item = (ServiceAreaToVehicle)Obj;
            Writer.OpenObject();
            // Area and Vehicle are nested reference objects written with the serializers resolved
            // for ServiceAreaRef and VehicleRef; either is omitted when null.
            if(item.Area != null)
            {
                Writer.WriteKey("Area");
                TypeResolver.GetSerializer(typeof(ServiceAreaRef)).Serialize(item.Area, Writer, TypeResolver);
            }
            if(item.Vehicle != null)
            {
                Writer.WriteKey("Vehicle");
                TypeResolver.GetSerializer(typeof(VehicleRef)).Serialize(item.Vehicle, Writer, TypeResolver);
            }
            // Assigned, Id, Active and Version are written on every call.
            Writer.WriteKey("Assigned");
            Writer.WriteBool(item.Assigned);
            Writer.WriteKey("Id");
            Writer.WriteGuid(item.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(item.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(item.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            ServiceAreaToVehicle item = new ServiceAreaToVehicle();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Area":
                        // The serializer resolved for ServiceAreaRef reads the nested object, so
                        // the Area value must be in the shape that serializer writes.
                        item.Area = (ServiceAreaRef)TypeResolver.GetSerializer(typeof(ServiceAreaRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Vehicle":
                        item.Vehicle = (VehicleRef)TypeResolver.GetSerializer(typeof(VehicleRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Assigned":
                        item.Assigned = Reader.GetBool();
                        break;
                    case "Id":
                        item.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        item.Active = Reader.GetBool();
                        break;
                    case "Version":
                        item.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    /// <summary>
    /// Same shape as the ServiceAreaRef serializer: only Id and Version are written, both
    /// unconditionally.
    /// </summary>
    public class TL_Data_ServiceAreaToVehicleRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            ServiceAreaToVehicleRef item = (ServiceAreaToVehicleRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(item.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(item.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            ServiceAreaToVehicleRef item = new ServiceAreaToVehicleRef();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Id":
                        item.Id = Reader.GetGuid();
                        break;
                    case "Version":
                        item.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    /// <summary>
    /// Maps a single string member, Value, omitted when null; the three serializers below have the
    /// same shape for their own types.
    /// </summary>
    public class TL_Data_DepartureCustomerRefImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            DepartureCustomerRefImporter item = (DepartureCustomerRefImporter)Obj;
            Writer.OpenObject();
            if(item.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(item.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // Without a Value key the property keeps its constructor value, and a repeated Value
            // key leaves the last string read.
            DepartureCustomerRefImporter item = new DepartureCustomerRefImporter();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Value":
                        item.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    public class TL_Data_DepartureDeliveryPointRefImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            DepartureDeliveryPointRefImporter item = (DepartureDeliveryPointRefImporter)Obj;
            Writer.OpenObject();
            if(item.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(item.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            DepartureDeliveryPointRefImporter item = new DepartureDeliveryPointRefImporter();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Value":
                        item.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    public class TL_Data_ArrivalCustomerRefImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            ArrivalCustomerRefImporter item = (ArrivalCustomerRefImporter)Obj;
            Writer.OpenObject();
            if(item.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(item.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            ArrivalCustomerRefImporter item = new ArrivalCustomerRefImporter();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Value":
                        item.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    public class TL_Data_ArrivalDeliveryPointRefImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            ArrivalDeliveryPointRefImporter item = (ArrivalDeliveryPointRefImporter)Obj;
            Writer.OpenObject();
            if(item.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(item.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            ArrivalDeliveryPointRefImporter item = new ArrivalDeliveryPointRefImporter();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Value":
                        item.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }
}
