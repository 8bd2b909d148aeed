/*
 * Converts objects of the CALTADEX.Data types to and from JSON, with one ISerializer class per
 * type, each pairing a Serialize that writes through a JSONWriter and a Deserialize that reads
 * through a JSONReader. Fields that hold other data types, and the elements of lists, are never
 * written inline; each is handed to whatever serializer ITypeResolver.GetSerializer returns for
 * its declared type, so the resolver ties these classes together and nesting recurses through it.
 * Writers omit null strings, references and lists, but always write value-type fields. Readers
 * accept keys in any order and leave fields whose key is absent at the value the parameterless
 * constructor gave them.
 */
using System;
using System.Linq;
using System.Text;
using CALTADEX;
using CALTADEX.JSON;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
#region CALTADEX.Data
    /// <summary>
    /// Serializer for ArrivalAddressImporter, whose only persisted field is the string Value. A
    /// null Value round-trips as an object with no keys, which reads back as a fresh instance whose
    /// Value is whatever its constructor sets.
    /// </summary>
    public class TL_Data_ArrivalAddressImporter : ISerializer
    {
        /// <summary>
        /// Obj must be an ArrivalAddressImporter; the cast throws InvalidCastException for any
        /// other type. For example, Value "abc" produces a single "Value" key with the string
        /// "abc", while null produces an object with no keys at all.
        /// </summary>
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.ArrivalAddressImporter obj = (CALTADEX.Data.ArrivalAddressImporter)Obj;
            Writer.OpenObject();
            if(obj.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(obj.Value);
            }
            Writer.CloseObject();
        }

        /// <summary>
        /// Builds a new instance first and then fills it from the keys found, so the result is
        /// never null even when the JSON object carries none of the expected keys.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.ArrivalAddressImporter obj = new CALTADEX.Data.ArrivalAddressImporter();
            // FindObject runs before the key loop, so the reader must be positioned at, or before,
            // the object this serializer owns; nested serializers rely on the same call when a
            // parent hands them the reader right after reading a key.
            Reader.FindObject();
            string key;
            // Keys may arrive in any order and the loop ends only when GetNextKey returns null; if
            // "Value" appears twice, the later string overwrites the earlier one.
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Value":
                        obj.Value = Reader.GetString();
                        break;
                    // Any key other than "Value" goes to SkipValue and is never assigned, so extra
                    // fields in the input leave obj unchanged.
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Same layout as the ArrivalAddressImporter serializer: only the string Value is written, only
    /// when it is not null, and only a "Value" key is read back.
    /// </summary>
    public class TL_Data_OrderVolume1Importer : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.OrderVolume1Importer obj = (CALTADEX.Data.OrderVolume1Importer)Obj;
            Writer.OpenObject();
            if(obj.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(obj.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.OrderVolume1Importer obj = new CALTADEX.Data.OrderVolume1Importer();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Value":
                        obj.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Same layout as the other importer serializers: a single optional string Value under the
    /// "Value" key.
    /// </summary>
    public class TL_Data_OrderExternalIdImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.OrderExternalIdImporter obj = (CALTADEX.Data.OrderExternalIdImporter)Obj;
            Writer.OpenObject();
            if(obj.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(obj.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.OrderExternalIdImporter obj = new CALTADEX.Data.OrderExternalIdImporter();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Value":
                        obj.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Same layout as the other importer serializers: a single optional string Value under the
    /// "Value" key, with every other key passed to SkipValue.
    /// </summary>
    public class TL_Data_DriverImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DriverImporter obj = (CALTADEX.Data.DriverImporter)Obj;
            Writer.OpenObject();
            if(obj.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(obj.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DriverImporter obj = new CALTADEX.Data.DriverImporter();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Value":
                        obj.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Serializer for DeliveryOrderEx, the widest type here. It writes scalars directly, delegates
    /// Carrier and the elements of both lists to the resolver's serializers, and writes the enum by
    /// name.
    /// </summary>
    public class TL_Data_DeliveryOrderEx : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DeliveryOrderEx obj = (CALTADEX.Data.DeliveryOrderEx)Obj;
            Writer.OpenObject();
            // GeoState is always written, as the name TypeResolver.GetEnumName returns rather than
            // as a number, so the text that Deserialize hands to GetEnumValue must be a name that
            // the resolver can map back to a value.
            Writer.WriteKey("GeoState");
            Writer.WriteString(TypeResolver.GetEnumName(typeof(CALTADEX.Data.DeliveryOrderGeoState), obj.GeoState));
            if(obj.ExternalId != null)
            {
                Writer.WriteKey("ExternalId");
                Writer.WriteString(obj.ExternalId);
            }
            // Carrier goes to the serializer the resolver returns for CustomerRef, so what it
            // contains is decided there; a null Carrier omits the key, and a read then leaves
            // Carrier at its constructor value.
            if(obj.Carrier != null)
            {
                Writer.WriteKey("Carrier");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.CustomerRef)).Serialize(obj.Carrier, Writer, TypeResolver);
            }
            // Weight, Volume1 and Volume2 are value types and are always written, so a zero is
            // written as 0 rather than dropped, unlike the null checks around the reference
            // fields.
            Writer.WriteKey("Weight");
            Writer.WriteDouble(obj.Weight);
            Writer.WriteKey("Volume1");
            Writer.WriteDouble(obj.Volume1);
            Writer.WriteKey("Volume2");
            Writer.WriteDouble(obj.Volume2);
            // A null list omits the key, while an empty list still writes an array with no
            // elements; on reading, both cases leave PrimaryTasks as the constructor created it.
            if(obj.PrimaryTasks != null)
            {
                Writer.WriteKey("PrimaryTasks");
                Writer.OpenArray();
                // The element serializer is fetched once before the loop, not once per task, and
                // every element goes through it whatever its runtime type.
                ISerializer serializer0 = TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTask));
                foreach(CALTADEX.Data.DeliveryTask task in obj.PrimaryTasks)
                {
                    // WriteArrayElement is called before every element, including the first, and
                    // is paired with Serialize on that element.
                    Writer.WriteArrayElement();
                    serializer0.Serialize(task, Writer, TypeResolver);
                }

                Writer.CloseArray();
            }
            // Same pattern as PrimaryTasks, with the serializer the resolver returns for
            // InvoiceLine handling each line.
            if(obj.InvoiceLines != null)
            {
                Writer.WriteKey("InvoiceLines");
                Writer.OpenArray();
                ISerializer serializer1 = TypeResolver.GetSerializer(typeof(CALTADEX.Data.InvoiceLine));
                foreach(CALTADEX.Data.InvoiceLine line in obj.InvoiceLines)
                {
                    Writer.WriteArrayElement();
                    serializer1.Serialize(line, Writer, TypeResolver);
                }

                Writer.CloseArray();
            }
            // The remaining fields are all value types (DateTime, integer, Guid, bool, Guid) and
            // are written unconditionally, after both lists.
            Writer.WriteKey("Date");
            Writer.WriteDateTime(obj.Date);
            Writer.WriteKey("AutoNumber");
            Writer.WriteInteger(obj.AutoNumber);
            Writer.WriteKey("Id");
            Writer.WriteGuid(obj.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(obj.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(obj.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DeliveryOrderEx obj = new CALTADEX.Data.DeliveryOrderEx();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "GeoState":
                        // GetString reads the enum name and GetEnumValue turns it back into a
                        // value, which is then cast to DeliveryOrderGeoState; a name the resolver
                        // cannot map fails or yields whatever that method returns, before the
                        // cast.
                        obj.GeoState = (CALTADEX.Data.DeliveryOrderGeoState)TypeResolver.GetEnumValue(typeof(CALTADEX.Data.DeliveryOrderGeoState), Reader.GetString());
                        break;
                    case "ExternalId":
                        obj.ExternalId = Reader.GetString();
                        break;
                    case "Carrier":
                        // The nested object is read by the CustomerRef serializer, which takes
                        // over the same Reader and returns once it has consumed that value, so the
                        // outer key loop continues from there.
                        obj.Carrier = (CALTADEX.Data.CustomerRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.CustomerRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Weight":
                        obj.Weight = Reader.GetDouble();
                        break;
                    case "Volume1":
                        obj.Volume1 = Reader.GetDouble();
                        break;
                    case "Volume2":
                        obj.Volume2 = Reader.GetDouble();
                        break;
                    case "PrimaryTasks":
                        // FindArray positions the reader on the array, and FindFirstArrayValue
                        // returns false for an empty array, in which case no serializer is fetched
                        // and the list is left untouched.
                        Reader.FindArray();
                        if(Reader.FindFirstArrayValue())
                        {
                            ISerializer serializer0 = TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTask));
                            // Each element is appended to the existing PrimaryTasks, so the new
                            // DeliveryOrderEx must already hold a list, and items the constructor
                            // put there stay ahead of those read. If the key appears twice, the
                            // elements of both arrays end up in the list.
                            do
                                obj.PrimaryTasks.Add((CALTADEX.Data.DeliveryTask)serializer0.Deserialize(Reader, TypeResolver));
                            while(Reader.FindNextArrayValue());
                        }
                        break;
                    case "InvoiceLines":
                        // Same reading pattern as PrimaryTasks: an empty array adds nothing, and
                        // each element is appended to the InvoiceLines list that the constructor
                        // must have created.
                        Reader.FindArray();
                        if(Reader.FindFirstArrayValue())
                        {
                            ISerializer serializer1 = TypeResolver.GetSerializer(typeof(CALTADEX.Data.InvoiceLine));
                            do
                                obj.InvoiceLines.Add((CALTADEX.Data.InvoiceLine)serializer1.Deserialize(Reader, TypeResolver));
                            while(Reader.FindNextArrayValue());
                        }
                        break;
                    case "Date":
                        obj.Date = Reader.GetDateTime();
                        break;
                    case "AutoNumber":
                        obj.AutoNumber = Reader.GetInteger();
                        break;
                    case "Id":
                        obj.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        obj.Active = Reader.GetBool();
                        break;
                    case "Version":
                        obj.Version = Reader.GetGuid();
                        break;
                    // Unknown keys are passed to SkipValue, so input written with more fields than
                    // this class knows about still deserializes the fields listed here.
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// DeliveryOperation has no persisted fields here: Serialize writes an empty object after
    /// checking the type through the cast, and Deserialize returns a new instance.
    /// </summary>
    public class TL_Data_DeliveryOperation : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DeliveryOperation obj = (CALTADEX.Data.DeliveryOperation)Obj;
            Writer.OpenObject();
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DeliveryOperation obj = new CALTADEX.Data.DeliveryOperation();
            Reader.FindObject();
            string key;
            // Every key goes straight to SkipValue, so any content in the object is read past and
            // discarded; the result depends only on the constructor.
            while ((key = Reader.GetNextKey()) != null)
                Reader.SkipValue();

            return obj;
        }

    }

    /// <summary>
    /// Serializer for VehicleType, a folder-style entity with an optional parent reference, a
    /// folder flag, an optional name and the Id, Active and Version fields.
    /// </summary>
    public class TL_Data_VehicleType : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.VehicleType obj = (CALTADEX.Data.VehicleType)Obj;
            Writer.OpenObject();
            // ParentRef is declared as EntityRef and is written through that type's serializer; a
            // null parent omits the key, and a read then leaves ParentRef at its constructor
            // value.
            if(obj.ParentRef != null)
            {
                Writer.WriteKey("ParentRef");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Serialize(obj.ParentRef, Writer, TypeResolver);
            }
            // IsFolder is a bool and is always written, even when false.
            Writer.WriteKey("IsFolder");
            Writer.WriteBool(obj.IsFolder);
            if(obj.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(obj.Name);
            }
            Writer.WriteKey("Id");
            Writer.WriteGuid(obj.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(obj.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(obj.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.VehicleType obj = new CALTADEX.Data.VehicleType();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "ParentRef":
                        obj.ParentRef = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "IsFolder":
                        obj.IsFolder = Reader.GetBool();
                        break;
                    case "Name":
                        obj.Name = Reader.GetString();
                        break;
                    case "Id":
                        obj.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        obj.Active = Reader.GetBool();
                        break;
                    case "Version":
                        obj.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// TagRef carries only Id and Version, both Guids written unconditionally; a read with neither
    /// key present returns an instance with the constructor's values.
    /// </summary>
    public class TL_Data_TagRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.TagRef obj = (CALTADEX.Data.TagRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(obj.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(obj.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.TagRef obj = new CALTADEX.Data.TagRef();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Id":
                        obj.Id = Reader.GetGuid();
                        break;
                    case "Version":
                        obj.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Same layout as the other importer serializers: one optional string Value under the "Value"
    /// key.
    /// </summary>
    public class TL_Data_DepartureCustomerImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DepartureCustomerImporter obj = (CALTADEX.Data.DepartureCustomerImporter)Obj;
            Writer.OpenObject();
            if(obj.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(obj.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DepartureCustomerImporter obj = new CALTADEX.Data.DepartureCustomerImporter();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Value":
                        obj.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Same layout as the other importer serializers, so Value round-trips as a plain string with
    /// no parsing of its content.
    /// </summary>
    public class TL_Data_ArrivalTimeToImporter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.ArrivalTimeToImporter obj = (CALTADEX.Data.ArrivalTimeToImporter)Obj;
            Writer.OpenObject();
            if(obj.Value != null)
            {
                Writer.WriteKey("Value");
                Writer.WriteString(obj.Value);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.ArrivalTimeToImporter obj = new CALTADEX.Data.ArrivalTimeToImporter();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Value":
                        obj.Value = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Serializer for ImportColumnLine, which links a column index and an importer string to a
    /// template reference.
    /// </summary>
    public class TL_Data_ImportColumnLine : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.ImportColumnLine obj = (CALTADEX.Data.ImportColumnLine)Obj;
            Writer.OpenObject();
            // Template is delegated to the serializer the resolver returns for ImportTemplateRef
            // and is omitted when null.
            if(obj.Template != null)
            {
                Writer.WriteKey("Template");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.ImportTemplateRef)).Serialize(obj.Template, Writer, TypeResolver);
            }
            Writer.WriteKey("Index");
            Writer.WriteInteger(obj.Index);
            if(obj.Importer != null)
            {
                Writer.WriteKey("Importer");
                // Importer is written as a plain string, not through another serializer, and is
                // omitted when null; Index before it is always written, so 0 appears as 0.
                Writer.WriteString(obj.Importer);
            }
            Writer.WriteKey("Id");
            Writer.WriteGuid(obj.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(obj.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(obj.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.ImportColumnLine obj = new CALTADEX.Data.ImportColumnLine();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Template":
                        obj.Template = (CALTADEX.Data.ImportTemplateRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.ImportTemplateRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Index":
                        obj.Index = Reader.GetInteger();
                        break;
                    case "Importer":
                        obj.Importer = Reader.GetString();
                        break;
                    case "Id":
                        obj.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        obj.Active = Reader.GetBool();
                        break;
                    case "Version":
                        obj.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }
    }

    /// <summary>
    /// CityRef has the same two-Guid layout as TagRef and CustomerRef: Id and Version are always
    /// written, and any other key is skipped on reading.
    /// </summary>
    public class TL_Data_CityRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.CityRef obj = (CALTADEX.Data.CityRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(obj.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(obj.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.CityRef obj = new CALTADEX.Data.CityRef();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Id":
                        obj.Id = Reader.GetGuid();
                        break;
                    case "Version":
                        obj.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Serializer for DeliveryTask. Tasks nest, because the Tasks list holds DeliveryTask elements,
    /// so both Serialize and Deserialize recurse through the resolver once per level of nesting.
    /// </summary>
    public class TL_Data_DeliveryTask : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DeliveryTask obj = (CALTADEX.Data.DeliveryTask)Obj;
            Writer.OpenObject();
            if(obj.Order != null)
            {
                Writer.WriteKey("Order");
                // Order is declared as DeliveryOrderExRef and goes through that type's serializer,
                // not the one for DeliveryOrderEx, so writing a task inside an order's
                // PrimaryTasks does not call the full order serializer again through this field.
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef)).Serialize(obj.Order, Writer, TypeResolver);
            }
            Writer.WriteKey("Index");
            Writer.WriteInteger(obj.Index);
            if(obj.Parent != null)
            {
                Writer.WriteKey("Parent");
                // Parent is a DeliveryTaskRef, handled by its own serializer, so the task it
                // points to is not written out again through this field.
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTaskRef)).Serialize(obj.Parent, Writer, TypeResolver);
            }
            if(obj.Customer != null)
            {
                Writer.WriteKey("Customer");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.CustomerRef)).Serialize(obj.Customer, Writer, TypeResolver);
            }
            if(obj.DeliveryPoint != null)
            {
                Writer.WriteKey("DeliveryPoint");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryPointRef)).Serialize(obj.DeliveryPoint, Writer, TypeResolver);
            }
            if(obj.ADR != null)
            {
                Writer.WriteKey("ADR");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.AddressInfo)).Serialize(obj.ADR, Writer, TypeResolver);
            }
            if(obj.Type != null)
            {
                Writer.WriteKey("Type");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTaskTypeRef)).Serialize(obj.Type, Writer, TypeResolver);
            }
            // StartDate, EndDate, StartTime and EndTime are all DateTime and StayTime is a
            // TimeSpan; all five are written unconditionally, so unset values appear as the type's
            // default.
            Writer.WriteKey("StartDate");
            Writer.WriteDateTime(obj.StartDate);
            Writer.WriteKey("EndDate");
            Writer.WriteDateTime(obj.EndDate);
            Writer.WriteKey("StartTime");
            Writer.WriteDateTime(obj.StartTime);
            Writer.WriteKey("EndTime");
            Writer.WriteDateTime(obj.EndTime);
            Writer.WriteKey("StayTime");
            Writer.WriteTimeSpan(obj.StayTime);
            if(obj.Tasks != null)
            {
                Writer.WriteKey("Tasks");
                Writer.OpenArray();
                // The child serializer is resolved for DeliveryTask itself, so each child can
                // write its own Tasks in turn; a task with two levels of children passes through
                // this method three times on one call chain.
                ISerializer serializer0 = TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTask));
                foreach(CALTADEX.Data.DeliveryTask task in obj.Tasks)
                {
                    Writer.WriteArrayElement();
                    serializer0.Serialize(task, Writer, TypeResolver);
                }

                Writer.CloseArray();
            }
            Writer.WriteKey("Id");
            Writer.WriteGuid(obj.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(obj.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(obj.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.DeliveryTask obj = new CALTADEX.Data.DeliveryTask();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Order":
                        obj.Order = (CALTADEX.Data.DeliveryOrderExRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Index":
                        obj.Index = Reader.GetInteger();
                        break;
                    case "Parent":
                        obj.Parent = (CALTADEX.Data.DeliveryTaskRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTaskRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Customer":
                        obj.Customer = (CALTADEX.Data.CustomerRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.CustomerRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "DeliveryPoint":
                        obj.DeliveryPoint = (CALTADEX.Data.DeliveryPointRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryPointRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "ADR":
                        obj.ADR = (CALTADEX.Data.AddressInfo)TypeResolver.GetSerializer(typeof(CALTADEX.Data.AddressInfo)).Deserialize(Reader, TypeResolver);
                        break;
                    case "Type":
                        obj.Type = (CALTADEX.Data.DeliveryTaskTypeRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTaskTypeRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "StartDate":
                        obj.StartDate = Reader.GetDateTime();
                        break;
                    case "EndDate":
                        obj.EndDate = Reader.GetDateTime();
                        break;
                    case "StartTime":
                        obj.StartTime = Reader.GetDateTime();
                        break;
                    case "EndTime":
                        obj.EndTime = Reader.GetDateTime();
                        break;
                    case "StayTime":
                        obj.StayTime = Reader.GetTimeSpan();
                        break;
                    case "Tasks":
                        Reader.FindArray();
                        if(Reader.FindFirstArrayValue())
                        {
                            ISerializer serializer0 = TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTask));
                            // As with the order lists, each child is appended to the Tasks list
                            // that the new DeliveryTask must already hold; an empty array adds
                            // nothing and fetches no serializer.
                            do
                                obj.Tasks.Add((CALTADEX.Data.DeliveryTask)serializer0.Deserialize(Reader, TypeResolver));
                            while(Reader.FindNextArrayValue());
                        }
                        break;
                    case "Id":
                        obj.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        obj.Active = Reader.GetBool();
                        break;
                    case "Version":
                        obj.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// CustomerRef writes and reads only Id and Version, the same layout as the other reference
    /// serializers in this group.
    /// </summary>
    public class TL_Data_CustomerRef : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.CustomerRef obj = (CALTADEX.Data.CustomerRef)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteGuid(obj.Id);
            Writer.WriteKey("Version");
            Writer.WriteGuid(obj.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.CustomerRef obj = new CALTADEX.Data.CustomerRef();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "Id":
                        obj.Id = Reader.GetGuid();
                        break;
                    case "Version":
                        obj.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// Customer uses the same fields and key order as VehicleType: ParentRef and Name only when not
    /// null, and IsFolder, Id, Active and Version always.
    /// </summary>
    public class TL_Data_Customer : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.Customer obj = (CALTADEX.Data.Customer)Obj;
            Writer.OpenObject();
            if(obj.ParentRef != null)
            {
                Writer.WriteKey("ParentRef");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Serialize(obj.ParentRef, Writer, TypeResolver);
            }
            Writer.WriteKey("IsFolder");
            Writer.WriteBool(obj.IsFolder);
            if(obj.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(obj.Name);
            }
            Writer.WriteKey("Id");
            Writer.WriteGuid(obj.Id);
            Writer.WriteKey("Active");
            Writer.WriteBool(obj.Active);
            Writer.WriteKey("Version");
            Writer.WriteGuid(obj.Version);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.Customer obj = new CALTADEX.Data.Customer();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                switch (key)
                {
                    case "ParentRef":
                        obj.ParentRef = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Deserialize(Reader, TypeResolver);
                        break;
                    case "IsFolder":
                        obj.IsFolder = Reader.GetBool();
                        break;
                    case "Name":
                        obj.Name = Reader.GetString();
                        break;
                    case "Id":
                        obj.Id = Reader.GetGuid();
                        break;
                    case "Active":
                        obj.Active = Reader.GetBool();
                        break;
                    case "Version":
                        obj.Version = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }

            return obj;
        }

    }

    /// <summary>
    /// ValidableObject, like DeliveryOperation, persists nothing here: it writes an empty object
    /// and reads by discarding every key, returning a new instance.
    /// </summary>
    public class TL_Data_ValidableObject : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.ValidableObject obj = (CALTADEX.Data.ValidableObject)Obj;
            Writer.OpenObject();
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Data.ValidableObject obj = new CALTADEX.Data.ValidableObject();
            Reader.FindObject();
            string key;
            while ((key = Reader.GetNextKey()) != null)
                Reader.SkipValue();

            return obj;
        }

    }
#endregion
}
