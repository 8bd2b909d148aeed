/*
 * Converts CALTADEX.Data objects to and from JSON, with one ISerializer class per data type. Each
 * Serialize casts the object to its type and opens a JSON object on the JSONWriter. It writes
 * reference-typed members only when they are non-null and value-typed members every time, and
 * hands nested data objects to the serializer that the ITypeResolver returns for their declared
 * type. Each Deserialize builds a new instance and reads keys from the JSONReader until GetNextKey
 * returns null, filling the member each key names and skipping keys it does not know. The same
 * TypeResolver is passed into every nested call, so one resolver serves a whole object graph in
 * both directions.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
    /// <summary>
    /// Handles JamArea, which nests three data objects (City, Profile, Area) alongside the Name,
    /// Id, Active and Version members that several other types in this namespace share.
    /// </summary>
    public class TL_Data_JamArea : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws InvalidCastException if any object other than a JamArea reaches this
            // serializer, so the resolver must map only JamArea to it.
            JamArea o = (JamArea)Obj;
            Writer.OpenObject();
            // A null member is left out entirely rather than written as JSON null. On reading, an
            // absent key keeps whatever a new JamArea starts with, so null comes back as null only
            // if that starting value is null.
            if(o.City != null)
            {
                Writer.WriteKey("City");
                // The nested serializer is chosen by the declared type CityRef, not by the runtime
                // type of o.City, so members that only a subclass adds would not be written.
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.CityRef)).Serialize(o.City, Writer, TypeResolver);
            }
            if(o.Profile != null)
            {
                Writer.WriteKey("Profile");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.JamsProfile)).Serialize(o.Profile, Writer, TypeResolver);
            }
            if(o.Area != null)
            {
                Writer.WriteKey("Area");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.Polygon)).Serialize(o.Area, Writer, TypeResolver);
            }
            if(o.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(o.Name);
            }
            // Id, Active and Version are value types, so they are written every time. For example,
            // a JamArea whose City, Profile, Area and Name are all null comes out as an object
            // holding just Id, Active and Version.
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(o.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            JamArea o = new JamArea();
            // This must run before the first GetNextKey so that key reading starts inside the
            // object.
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            // Keys are handled in whatever order they arrive, so the input need not follow the
            // order Serialize writes. A key that appears twice is assigned twice, and the later
            // value wins.
            while(_key != null)
            {
                switch(_key)
                {
                    // The nested serializer reads the whole nested value, which leaves the reader
                    // ready for the next key of this object.
                    case "City": o.City = (global::CALTADEX.Data.CityRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.CityRef)).Deserialize(Reader, TypeResolver); break;
                    case "Profile": o.Profile = (global::CALTADEX.Data.JamsProfile)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.JamsProfile)).Deserialize(Reader, TypeResolver); break;
                    case "Area": o.Area = (global::CALTADEX.Data.Polygon)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.Polygon)).Deserialize(Reader, TypeResolver); break;
                    case "Name": o.Name = Reader.GetString(); break;
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Active": o.Active = Reader.GetBool(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    // Unknown keys are skipped rather than rejected, so JSON with extra members
                    // still loads. The value still has to be read past here, or the next
                    // GetNextKey would start inside it.
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    /// <summary>
    /// Handles a type with a single string member, Value. DepartureDateToImporter,
    /// ArrivalLonImporter, ArrivalLatImporter and VehicleLoadCapacityImporter below follow exactly
    /// the same pattern with their own types.
    /// </summary>
    public class TL_Data_VehicleImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            VehicleImporter o = (VehicleImporter)Obj;
            Writer.OpenObject();
            // When Value is null the output is an empty object. Reading that back leaves Value at
            // whatever a new VehicleImporter holds.
            if(o.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(o.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            VehicleImporter o = new VehicleImporter();
            // Any key other than Value is skipped, so an object written for a richer type still
            // reads into this one.
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Value": o.Value = Reader.GetString(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    /// <summary>
    /// Handles a reference that carries only an Id and a Version, both Guids. DeliveryTaskRef,
    /// DocumentRef, DeliveryRouteRef, ClientRef, CountryRef and StoreRef below repeat this pattern
    /// with their own types.
    /// </summary>
    public class TL_Data_RouteOrderLineRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            RouteOrderLineRef o = (RouteOrderLineRef)Obj;
            Writer.OpenObject();
            // A Guid cannot be null, so both keys are always written, including when a value is
            // Guid.Empty.
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            RouteOrderLineRef o = new RouteOrderLineRef();
            // A missing Id or Version keeps the value a new RouteOrderLineRef starts with, so an
            // empty JSON object reads back without error.
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_DeliveryTaskRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is a DeliveryTaskRef. Output is always an object
            // with exactly the keys Id and Version.
            DeliveryTaskRef o = (DeliveryTaskRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // This reads the same two keys as the other reference serializers. If the JSON holds
            // extra keys, they are skipped.
            DeliveryTaskRef o = new DeliveryTaskRef();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_DocumentRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is a DocumentRef. Both Guid members are always
            // written.
            DocumentRef o = (DocumentRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            DocumentRef o = new DocumentRef();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_DeliveryRouteRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is a DeliveryRouteRef. Both Guid members are
            // always written.
            DeliveryRouteRef o = (DeliveryRouteRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            DeliveryRouteRef o = new DeliveryRouteRef();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_ClientRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is a ClientRef. It is unrelated to the Client
            // serializer further down, which writes the full client record.
            ClientRef o = (ClientRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            ClientRef o = new ClientRef();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    /// <summary>
    /// Handles ImportTemplate, the largest type here. It has source and destination customer,
    /// delivery point and address, two lists of line objects, a source store, a parent reference, a
    /// folder flag and the shared entity members.
    /// </summary>
    public class TL_Data_ImportTemplate : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            ImportTemplate o = (ImportTemplate)Obj;
            Writer.OpenObject();
            // StartLine is an int, so it is always written, even when it is zero.
            Writer.WriteKey("StartLine");
            Writer.WriteInteger(o.StartLine);
            // The SRC and DST members come in matching pairs that use the same nested serializer
            // types (CustomerRef, DeliveryPointRef, AddressInfo). Each one is written only when it
            // is not null.
            if(o.SRCCustomer != null)
            {
                Writer.WriteKey("SRCCustomer");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.CustomerRef)).Serialize(o.SRCCustomer, Writer, TypeResolver);
            }
            if(o.SRCDeliveryPoint != null)
            {
                Writer.WriteKey("SRCDeliveryPoint");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.DeliveryPointRef)).Serialize(o.SRCDeliveryPoint, Writer, TypeResolver);
            }
            if(o.SRCADR != null)
            {
                Writer.WriteKey("SRCADR");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.AddressInfo)).Serialize(o.SRCADR, Writer, TypeResolver);
            }
            if(o.DSTCustomer != null)
            {
                Writer.WriteKey("DSTCustomer");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.CustomerRef)).Serialize(o.DSTCustomer, Writer, TypeResolver);
            }
            if(o.DSTDeliveryPoint != null)
            {
                Writer.WriteKey("DSTDeliveryPoint");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.DeliveryPointRef)).Serialize(o.DSTDeliveryPoint, Writer, TypeResolver);
            }
            if(o.DSTADR != null)
            {
                Writer.WriteKey("DSTADR");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.AddressInfo)).Serialize(o.DSTADR, Writer, TypeResolver);
            }
            // A null list is omitted, while an empty list is written as an empty array. On
            // reading, both cases end with whatever list a new ImportTemplate holds, because
            // Deserialize adds to that list and never assigns it.
            if(o.Columns != null)
            {
                Writer.WriteKey("Columns");
                Writer.OpenArray();
                // The element serializer is looked up once per list, not once per element. Every
                // element goes through the ImportColumnLine serializer whatever its runtime type.
                ISerializer serializer = TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.ImportColumnLine));
                foreach(global::CALTADEX.Data.ImportColumnLine __child in o.Columns)
                {
                    // This is called before each element, so the writer knows where each array
                    // element begins.
                    Writer.WriteArrayElement();
                    serializer.Serialize(__child, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            if(o.Defaults != null)
            {
                Writer.WriteKey("Defaults");
                Writer.OpenArray();
                // This works the same way as Columns, with the ImportDefaultLine serializer used
                // for every element.
                ISerializer serializer = TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.ImportDefaultLine));
                foreach(global::CALTADEX.Data.ImportDefaultLine __child in o.Defaults)
                {
                    Writer.WriteArrayElement();
                    serializer.Serialize(__child, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            if(o.SourceStore != null)
            {
                Writer.WriteKey("SourceStore");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.StoreRef)).Serialize(o.SourceStore, Writer, TypeResolver);
            }
            if(o.ParentRef != null)
            {
                Writer.WriteKey("ParentRef");
                // ParentRef goes through the EntityRef serializer chosen by declared type, the
                // same way Client handles its ParentRef.
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.EntityRef)).Serialize(o.ParentRef, Writer, TypeResolver);
            }
            Writer.WriteKey("IsFolder");
            Writer.WriteBool(o.IsFolder);
            if(o.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(o.Name);
            }
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(o.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            ImportTemplate o = new ImportTemplate();
            // Scalar keys here behave as in JamArea: any order is accepted, and the last duplicate
            // wins. The two list keys behave differently, as shown below.
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "StartLine": o.StartLine = Reader.GetInteger(); break;
                    case "SRCCustomer": o.SRCCustomer = (global::CALTADEX.Data.CustomerRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.CustomerRef)).Deserialize(Reader, TypeResolver); break;
                    case "SRCDeliveryPoint": o.SRCDeliveryPoint = (global::CALTADEX.Data.DeliveryPointRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.DeliveryPointRef)).Deserialize(Reader, TypeResolver); break;
                    case "SRCADR": o.SRCADR = (global::CALTADEX.Data.AddressInfo)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.AddressInfo)).Deserialize(Reader, TypeResolver); break;
                    case "DSTCustomer": o.DSTCustomer = (global::CALTADEX.Data.CustomerRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.CustomerRef)).Deserialize(Reader, TypeResolver); break;
                    case "DSTDeliveryPoint": o.DSTDeliveryPoint = (global::CALTADEX.Data.DeliveryPointRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.DeliveryPointRef)).Deserialize(Reader, TypeResolver); break;
                    case "DSTADR": o.DSTADR = (global::CALTADEX.Data.AddressInfo)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.AddressInfo)).Deserialize(Reader, TypeResolver); break;
                    // The braces give this case its own scope, so the local serializer variable
                    // can be declared again in the Defaults case.
                    case "Columns":
                    {
                        // After FindArray, FindFirstArrayValue reports whether the array has any
                        // element. For an empty array it returns false, and Columns is left as it
                        // was.
                        Reader.FindArray();
                        if(Reader.FindFirstArrayValue())
                        {
                            ISerializer serializer = TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.ImportColumnLine));
                            do
                            {
                                // Elements are appended to the Columns collection already held by
                                // the new instance, so ImportTemplate must create that list
                                // itself. If the key appears twice, the two arrays add up: three
                                // elements and then two elements give five lines.
                                o.Columns.Add((global::CALTADEX.Data.ImportColumnLine)serializer.Deserialize(Reader, TypeResolver));
                            }
                            while(Reader.FindNextArrayValue());
                        }
                        break;
                    }
                    case "Defaults":
                    {
                        Reader.FindArray();
                        // This follows the same steps as Columns. An empty array adds nothing, and
                        // a repeated key adds its elements to those already read.
                        if(Reader.FindFirstArrayValue())
                        {
                            ISerializer serializer = TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.ImportDefaultLine));
                            do
                            {
                                // Defaults is filled in place rather than assigned, so
                                // ImportTemplate must create this list too.
                                o.Defaults.Add((global::CALTADEX.Data.ImportDefaultLine)serializer.Deserialize(Reader, TypeResolver));
                            }
                            while(Reader.FindNextArrayValue());
                        }
                        break;
                    }
                    case "SourceStore": o.SourceStore = (global::CALTADEX.Data.StoreRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.StoreRef)).Deserialize(Reader, TypeResolver); break;
                    case "ParentRef": o.ParentRef = (global::CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.EntityRef)).Deserialize(Reader, TypeResolver); break;
                    case "IsFolder": o.IsFolder = Reader.GetBool(); break;
                    case "Name": o.Name = Reader.GetString(); break;
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Active": o.Active = Reader.GetBool(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_DepartureDateToImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is a DepartureDateToImporter. A null Value gives
            // an empty object.
            DepartureDateToImporter o = (DepartureDateToImporter)Obj;
            Writer.OpenObject();
            if(o.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(o.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // Value is the only key this type reads, and any other key is skipped.
            DepartureDateToImporter o = new DepartureDateToImporter();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Value": o.Value = Reader.GetString(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_ArrivalLonImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is an ArrivalLonImporter. Value is written as a
            // string, not as a number.
            ArrivalLonImporter o = (ArrivalLonImporter)Obj;
            Writer.OpenObject();
            if(o.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(o.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // Value is read with GetString, so it comes back as text and is not parsed into a
            // number here.
            ArrivalLonImporter o = new ArrivalLonImporter();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Value": o.Value = Reader.GetString(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_ArrivalLatImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is an ArrivalLatImporter. Value is written as a
            // string, not as a number.
            ArrivalLatImporter o = (ArrivalLatImporter)Obj;
            Writer.OpenObject();
            if(o.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(o.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // As with ArrivalLonImporter, Value is read back as a plain string.
            ArrivalLatImporter o = new ArrivalLatImporter();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Value": o.Value = Reader.GetString(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_CountryRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is a CountryRef. Both Guid members are always
            // written.
            CountryRef o = (CountryRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CountryRef o = new CountryRef();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_StoreRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is a StoreRef. Both Guid members are always
            // written.
            StoreRef o = (StoreRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            StoreRef o = new StoreRef();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    /// <summary>
    /// Handles InvoiceLine, which has an Order reference, an Index, a GoodDesc string, a Weight and
    /// two volume figures, plus the shared Id, Active and Version.
    /// </summary>
    public class TL_Data_InvoiceLine : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            InvoiceLine o = (InvoiceLine)Obj;
            Writer.OpenObject();
            // Order is the only nested object in this type, and it is written through the
            // DeliveryOrderExRef serializer only when it is not null.
            if(o.Order != null)
            {
                Writer.WriteKey("Order");
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.DeliveryOrderExRef)).Serialize(o.Order, Writer, TypeResolver);
            }
            // Index, Weight, Volume1 and Volume2 are value types, so they are always written. A
            // zero weight appears explicitly in the output, while a null GoodDesc is simply left
            // out.
            Writer.WriteKey("Index");
            Writer.WriteInteger(o.Index);
            if(o.GoodDesc != null)
            {
                Writer.WriteKey("GoodDesc");
                Writer.WriteString(o.GoodDesc);
            }
            Writer.WriteKey("Weight");
            Writer.WriteDouble(o.Weight);
            Writer.WriteKey("Volume1");
            Writer.WriteDouble(o.Volume1);
            Writer.WriteKey("Volume2");
            Writer.WriteDouble(o.Volume2);
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(o.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // Values are read with GetInteger and GetDouble, matching the WriteInteger and
            // WriteDouble calls in Serialize. A missing key keeps the value a new InvoiceLine
            // starts with.
            InvoiceLine o = new InvoiceLine();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Order": o.Order = (global::CALTADEX.Data.DeliveryOrderExRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.DeliveryOrderExRef)).Deserialize(Reader, TypeResolver); break;
                    case "Index": o.Index = Reader.GetInteger(); break;
                    case "GoodDesc": o.GoodDesc = Reader.GetString(); break;
                    case "Weight": o.Weight = Reader.GetDouble(); break;
                    case "Volume1": o.Volume1 = Reader.GetDouble(); break;
                    case "Volume2": o.Volume2 = Reader.GetDouble(); break;
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Active": o.Active = Reader.GetBool(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_Client : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // Handles Client, which adds Login, Password, Domain and activation fields to the
            // ParentRef, IsFolder, Name, Id, Active and Version members that ImportTemplate also
            // has.
            Client o = (Client)Obj;
            Writer.OpenObject();
            // Login, Password and Domain are each written as plain strings, and only when they are
            // not null.
            if(o.Login != null)
            {
                Writer.WriteKey("Login");
                Writer.WriteString(o.Login);
            }
            if(o.Password != null)
            {
                Writer.WriteKey("Password");
                Writer.WriteString(o.Password);
            }
            if(o.Domain != null)
            {
                Writer.WriteKey("Domain");
                Writer.WriteString(o.Domain);
            }
            // IsActivated, ActivationId and TestAccount are value types, so they are present in
            // every serialized Client.
            Writer.WriteKey("IsActivated");
            Writer.WriteBool(o.IsActivated);
            Writer.WriteKey("ActivationId");
            Writer.WriteGuid(o.ActivationId);
            Writer.WriteKey("TestAccount");
            Writer.WriteBool(o.TestAccount);
            if(o.ParentRef != null)
            {
                Writer.WriteKey("ParentRef");
                // ParentRef is written through the EntityRef serializer whatever its runtime type,
                // as in ImportTemplate.
                TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.EntityRef)).Serialize(o.ParentRef, Writer, TypeResolver);
            }
            Writer.WriteKey("IsFolder");
            Writer.WriteBool(o.IsFolder);
            if(o.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(o.Name);
            }
            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(o.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(o.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            Client o = new Client();
            // Every key written by Serialize has a matching case here, so a Client written by this
            // class reads back with the same member values. Keys from other versions of the shape
            // are skipped.
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Login": o.Login = Reader.GetString(); break;
                    case "Password": o.Password = Reader.GetString(); break;
                    case "Domain": o.Domain = Reader.GetString(); break;
                    case "IsActivated": o.IsActivated = Reader.GetBool(); break;
                    case "ActivationId": o.ActivationId = Reader.GetGuid(); break;
                    case "TestAccount": o.TestAccount = Reader.GetBool(); break;
                    case "ParentRef": o.ParentRef = (global::CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(typeof(global::CALTADEX.Data.EntityRef)).Deserialize(Reader, TypeResolver); break;
                    case "IsFolder": o.IsFolder = Reader.GetBool(); break;
                    case "Name": o.Name = Reader.GetString(); break;
                    case "Id": o.Id = Reader.GetGuid(); break;
                    case "Active": o.Active = Reader.GetBool(); break;
                    case "Version": o.Version = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }


    public class TL_Data_VehicleLoadCapacityImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws unless the object is a VehicleLoadCapacityImporter. A null Value
            // gives an empty object.
            VehicleLoadCapacityImporter o = (VehicleLoadCapacityImporter)Obj;
            Writer.OpenObject();
            if(o.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(o.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // Value is read as a string, and any other key is skipped, as in the other
            // single-value importer serializers.
            VehicleLoadCapacityImporter o = new VehicleLoadCapacityImporter();
            Reader.FindObject();
            string _key = Reader.GetNextKey();
            while(_key != null)
            {
                switch(_key)
                {
                    case "Value": o.Value = Reader.GetString(); break;
                    default: Reader.SkipValue(); break;
                }
                _key = Reader.GetNextKey();
            }
            return o;
        }
    }
}
