/*
 * Converts storage-service request and response messages to and from JSON, with one ISerializer
 * class per message type whose Serialize drives a JSONWriter and whose Deserialize walks a
 * JSONReader. Nested values go to the shared ITypeResolver, which hands out serializers by type or
 * by id and maps enums to and from names. Elements declared as ColumnImporter, DataObj or DataRef
 * are written inside a one-key wrapper object keyed by the resolver's id for the runtime type, so
 * the reader can pick the derived serializer. Null references are left out on write, and
 * Deserialize takes keys in any order and skips unknown ones.
 */
namespace CALTADEX.JSON {

/// <summary>
/// Handles ImportDataRequest, which holds a polymorphic list of ColumnImporter values and the
/// APIKey.
/// </summary>
public class TL_Storage_ImportDataRequest : ISerializer {
  /// <summary>
  /// Writes {"Data":[...],"APIKey":...}. Obj must be an ImportDataRequest, or the cast throws
  /// InvalidCastException.
  /// </summary>
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportDataRequest Elem = (CALTADEX.Storage.ImportDataRequest)Obj;
    Writer.OpenObject();
    // A null Data list drops the key entirely, which reads back the same as an absent key. An
    // empty list still writes "Data":[].
    if (Elem.Data != null) {
      Writer.WriteKey("Data");
      Writer.OpenArray();
      foreach (CALTADEX.Data.ColumnImporter Collection in Elem.Data) {
        Writer.WriteArrayElement();
        Writer.OpenObject();
        // The runtime type, not the declared ColumnImporter, chooses both the wrapper key and the
        // serializer, so a subclass keeps its own fields. For example, a list holding importers of
        // derived types A and B is written as [{idA:{...}},{idB:{...}}], where idA and idB are the
        // values GetId returns.
        System.Type __Type = Collection.GetType();
        Writer.WriteKey(TypeResolver.GetId(__Type));
        // The derived serializer writes its own object as the value of the wrapper key, so the
        // element ends up nested one level deeper than a plain element.
        TypeResolver.GetSerializer(__Type).Serialize(Collection, Writer, TypeResolver);
        Writer.CloseObject();
      }
      Writer.CloseArray();
    }
    // APIKey is a Guid value type, so it is written unconditionally, with no null check.
    Writer.WriteKey("APIKey");
    Writer.WriteGuid(Elem.APIKey);
    Writer.CloseObject();
  }

  /// <summary>
  /// Builds a fresh ImportDataRequest and fills it from whichever keys the current JSON object
  /// holds. Keys missing from the input leave the fields as the constructor set them.
  /// </summary>
  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportDataRequest Elem =
      new CALTADEX.Storage.ImportDataRequest();
    Reader.FindObject();
    // GetNextKey returns null at the end of the object, which ends the loop. Each case must
    // consume exactly its own value, so that the next call lands on the following key.
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Data":
        Reader.FindArray();
        // When the array has no first value, the do-while is skipped, so "Data":[] adds nothing.
        // Elements are appended to the list the new instance already holds, and this method never
        // assigns Data itself.
        if (Reader.FindFirstArrayValue()) {
          do {
            Reader.FindObject();
            // The wrapper's single key is the type id written by Serialize. It selects the
            // serializer by id instead of by a fixed type.
            string DerivedId = Reader.GetNextKey();
            // The cast to ColumnImporter throws InvalidCastException if the id resolves to a
            // serializer whose result is not a ColumnImporter.
            Elem.Data.Add((CALTADEX.Data.ColumnImporter)TypeResolver.GetSerializer(DerivedId).Deserialize(Reader, TypeResolver));
            // After the derived serializer has read the inner object, this moves past the rest of
            // the wrapper so that FindNextArrayValue starts at the next element.
            Reader.SkipCurrentObject();
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "APIKey":
        Elem.APIKey = Reader.GetGuid();
        break;
      default:
        // Unknown keys have their whole value skipped, so extra fields do not stop parsing.
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles ImportDataResponse, which holds per-importer errors, the resulting order reference with
/// its geo state, vehicle and driver references, and an error description.
/// </summary>
public class TL_Storage_ImportDataResponse : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportDataResponse Elem = (CALTADEX.Storage.ImportDataResponse)Obj;
    Writer.OpenObject();
    if (Elem.Errors != null) {
      Writer.WriteKey("Errors");
      Writer.OpenArray();
      // Every Error element has the same declared type, so the serializer is fetched once before
      // the loop and the elements are written without a type wrapper.
      ISerializer ArraySerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.ImportDataResponse.Error));
      foreach (CALTADEX.Storage.ImportDataResponse.Error Collection in Elem.Errors) {
        Writer.WriteArrayElement();
        ArraySerializer.Serialize(Collection, Writer, TypeResolver);
      }
      Writer.CloseArray();
    }
    // Order, Vehicle and Driver are written straight after their key by the serializer for their
    // declared type, with no wrapper.
    if (Elem.Order != null) {
      Writer.WriteKey("Order");
      TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef)).Serialize(Elem.Order,  Writer, TypeResolver);
    }
    Writer.WriteKey("GeoState");
    // Enums travel as names from GetEnumName instead of numbers. Deserialize turns them back with
    // GetEnumValue, so both sides need the same name mapping. GeoState is written even when every
    // reference field is null.
    Writer.WriteString(TypeResolver.GetEnumName(typeof(CALTADEX.Data.DeliveryOrderGeoState), Elem.GeoState));
    if (Elem.Vehicle != null) {
      Writer.WriteKey("Vehicle");
      TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef)).Serialize(Elem.Vehicle,  Writer, TypeResolver);
    }
    if (Elem.Driver != null) {
      Writer.WriteKey("Driver");
      TypeResolver.GetSerializer(typeof(CALTADEX.Data.DriverRef)).Serialize(Elem.Driver,  Writer, TypeResolver);
    }
    if (Elem.ErrorDescription != null) {
      Writer.WriteKey("ErrorDescription");
      Writer.WriteString(Elem.ErrorDescription);
    }
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportDataResponse Elem =
      new CALTADEX.Storage.ImportDataResponse();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Errors":
        Reader.FindArray();
        if (Reader.FindFirstArrayValue()) {
          // The serializer is resolved only after a first element is found, so an empty array
          // never touches the resolver.
          ISerializer ArraySerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.ImportDataResponse.Error));
          do {
            // Unlike the wrapped lists, there is no FindObject or SkipCurrentObject here, because
            // the Error serializer reads the element object itself.
            Elem.Errors.Add((CALTADEX.Storage.ImportDataResponse.Error)ArraySerializer.Deserialize(Reader, TypeResolver));
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "Order":
        // The nested Deserialize is entered with the reader just after the key. A serializer from
        // this file then opens the object with FindObject itself.
        Elem.Order = (CALTADEX.Data.DeliveryOrderExRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef)).Deserialize(Reader, TypeResolver);
        break;
      case "GeoState":
        // The value is read as a string and mapped back through GetEnumValue, the reverse of
        // GetEnumName in Serialize.
        Elem.GeoState = (CALTADEX.Data.DeliveryOrderGeoState)TypeResolver.GetEnumValue(typeof(CALTADEX.Data.DeliveryOrderGeoState), Reader.GetString());
        break;
      case "Vehicle":
        Elem.Vehicle = (CALTADEX.Data.VehicleRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef)).Deserialize(Reader, TypeResolver);
        break;
      case "Driver":
        Elem.Driver = (CALTADEX.Data.DriverRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DriverRef)).Deserialize(Reader, TypeResolver);
        break;
      case "ErrorDescription":
        Elem.ErrorDescription = Reader.GetString();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles one ImportDataResponse.Error, which holds the importer it refers to and its text.
/// </summary>
public class TL_Storage_ImportDataResponse__Error : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportDataResponse.Error Elem = (CALTADEX.Storage.ImportDataResponse.Error)Obj;
    Writer.OpenObject();
    // Importer is declared as ColumnImporter, so this single value gets the same id-keyed wrapper
    // as the list elements of ImportDataRequest, for example "Importer":{id:{...}}.
    if (Elem.Importer != null) {
      Writer.WriteKey("Importer");
      Writer.OpenObject();
      System.Type __Type = Elem.Importer.GetType();
      Writer.WriteKey(TypeResolver.GetId(__Type));
      TypeResolver.GetSerializer(__Type).Serialize(Elem.Importer, Writer, TypeResolver);
      Writer.CloseObject();
    }
    if (Elem.Text != null) {
      Writer.WriteKey("Text");
      Writer.WriteString(Elem.Text);
    }
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportDataResponse.Error Elem =
      new CALTADEX.Storage.ImportDataResponse.Error();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Importer":
        // Opens the wrapper and reads its one key as the type id. That serializer reads the inner
        // object, and the rest of the wrapper is then skipped, so the outer GetNextKey continues
        // with this object's next key.
        Reader.FindObject();
        string DerivedId = Reader.GetNextKey();
        Elem.Importer = (CALTADEX.Data.ColumnImporter)TypeResolver.GetSerializer(DerivedId).Deserialize(Reader, TypeResolver);
        Reader.SkipCurrentObject();
        break;
      case "Text":
        Elem.Text = Reader.GetString();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles ImportObjectsRequest, which holds a polymorphic DataObj list and the APIKey, using the
/// same wrapped-element layout as ImportDataRequest.
/// </summary>
public class TL_Storage_ImportObjectsRequest : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportObjectsRequest Elem = (CALTADEX.Storage.ImportObjectsRequest)Obj;
    Writer.OpenObject();
    // A null Objects list is omitted, while the APIKey below is always written.
    if (Elem.Objects != null) {
      Writer.WriteKey("Objects");
      Writer.OpenArray();
      foreach (CALTADEX.Data.DataObj Collection in Elem.Objects) {
        Writer.WriteArrayElement();
        Writer.OpenObject();
        // The type is looked up for each element, so a single list may mix DataObj subtypes, each
        // under its own id.
        System.Type __Type = Collection.GetType();
        Writer.WriteKey(TypeResolver.GetId(__Type));
        TypeResolver.GetSerializer(__Type).Serialize(Collection, Writer, TypeResolver);
        Writer.CloseObject();
      }
      Writer.CloseArray();
    }
    Writer.WriteKey("APIKey");
    Writer.WriteGuid(Elem.APIKey);
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportObjectsRequest Elem =
      new CALTADEX.Storage.ImportObjectsRequest();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Objects":
        Reader.FindArray();
        if (Reader.FindFirstArrayValue()) {
          do {
            Reader.FindObject();
            string DerivedId = Reader.GetNextKey();
            // The cast to DataObj throws InvalidCastException if the id maps to a serializer whose
            // result is not a DataObj.
            Elem.Objects.Add((CALTADEX.Data.DataObj)TypeResolver.GetSerializer(DerivedId).Deserialize(Reader, TypeResolver));
            Reader.SkipCurrentObject();
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "APIKey":
        Elem.APIKey = Reader.GetGuid();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles ImportObjectsResponse, which holds a polymorphic list of DataRef values, each wrapped by
/// type id, and an error description.
/// </summary>
public class TL_Storage_ImportObjectsResponse : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportObjectsResponse Elem = (CALTADEX.Storage.ImportObjectsResponse)Obj;
    Writer.OpenObject();
    if (Elem.Refs != null) {
      Writer.WriteKey("Refs");
      Writer.OpenArray();
      foreach (CALTADEX.Data.DataRef Collection in Elem.Refs) {
        Writer.WriteArrayElement();
        Writer.OpenObject();
        System.Type __Type = Collection.GetType();
        Writer.WriteKey(TypeResolver.GetId(__Type));
        TypeResolver.GetSerializer(__Type).Serialize(Collection, Writer, TypeResolver);
        Writer.CloseObject();
      }
      Writer.CloseArray();
    }
    if (Elem.ErrorDescription != null) {
      Writer.WriteKey("ErrorDescription");
      Writer.WriteString(Elem.ErrorDescription);
    }
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.ImportObjectsResponse Elem =
      new CALTADEX.Storage.ImportObjectsResponse();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Refs":
        Reader.FindArray();
        if (Reader.FindFirstArrayValue()) {
          do {
            Reader.FindObject();
            string DerivedId = Reader.GetNextKey();
            // The order of steps matters: FindObject, then the key, then the inner Deserialize,
            // then SkipCurrentObject. This reverses the wrapper written by Serialize.
            Elem.Refs.Add((CALTADEX.Data.DataRef)TypeResolver.GetSerializer(DerivedId).Deserialize(Reader, TypeResolver));
            Reader.SkipCurrentObject();
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "ErrorDescription":
        Elem.ErrorDescription = Reader.GetString();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles GetPlanningOrders, which holds creation, departure and arrival date ranges and the
/// APIKey, all of them value fields.
/// </summary>
public class TL_Storage_GetPlanningOrders : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetPlanningOrders Elem = (CALTADEX.Storage.GetPlanningOrders)Obj;
    Writer.OpenObject();
    // Every field is a value type, so all seven keys are always written, in a fixed order.
    // Deserialize does not depend on that order.
    Writer.WriteKey("CreationDateFrom");
    Writer.WriteDateTime(Elem.CreationDateFrom);
    Writer.WriteKey("CreationDateTo");
    Writer.WriteDateTime(Elem.CreationDateTo);
    Writer.WriteKey("DepartureDateFrom");
    Writer.WriteDateTime(Elem.DepartureDateFrom);
    Writer.WriteKey("DepartureDateTo");
    Writer.WriteDateTime(Elem.DepartureDateTo);
    Writer.WriteKey("ArrivalDateFrom");
    Writer.WriteDateTime(Elem.ArrivalDateFrom);
    Writer.WriteKey("ArrivalDateTo");
    Writer.WriteDateTime(Elem.ArrivalDateTo);
    Writer.WriteKey("APIKey");
    Writer.WriteGuid(Elem.APIKey);
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetPlanningOrders Elem =
      new CALTADEX.Storage.GetPlanningOrders();
    // Any date key missing from the input leaves that field as the constructor set it. A From
    // value later than its To value is not checked here.
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "CreationDateFrom":
        Elem.CreationDateFrom = Reader.GetDateTime();
        break;
      case "CreationDateTo":
        Elem.CreationDateTo = Reader.GetDateTime();
        break;
      case "DepartureDateFrom":
        Elem.DepartureDateFrom = Reader.GetDateTime();
        break;
      case "DepartureDateTo":
        Elem.DepartureDateTo = Reader.GetDateTime();
        break;
      case "ArrivalDateFrom":
        Elem.ArrivalDateFrom = Reader.GetDateTime();
        break;
      case "ArrivalDateTo":
        Elem.ArrivalDateTo = Reader.GetDateTime();
        break;
      case "APIKey":
        Elem.APIKey = Reader.GetGuid();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles GetPlanningOrdersResponse, which holds a list of DeliveryOrderExRef and an error
/// description.
/// </summary>
public class TL_Storage_GetPlanningOrdersResponse : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetPlanningOrdersResponse Elem = (CALTADEX.Storage.GetPlanningOrdersResponse)Obj;
    Writer.OpenObject();
    if (Elem.Orders != null) {
      Writer.WriteKey("Orders");
      Writer.OpenArray();
      // All elements are written through the one serializer for the declared DeliveryOrderExRef
      // type, without a type wrapper.
      ISerializer ArraySerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef));
      foreach (CALTADEX.Data.DeliveryOrderExRef Collection in Elem.Orders) {
        Writer.WriteArrayElement();
        ArraySerializer.Serialize(Collection, Writer, TypeResolver);
      }
      Writer.CloseArray();
    }
    if (Elem.ErrorDescription != null) {
      Writer.WriteKey("ErrorDescription");
      Writer.WriteString(Elem.ErrorDescription);
    }
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetPlanningOrdersResponse Elem =
      new CALTADEX.Storage.GetPlanningOrdersResponse();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Orders":
        Reader.FindArray();
        if (Reader.FindFirstArrayValue()) {
          ISerializer ArraySerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef));
          do {
            // Appends to the Orders list already on the new instance. The list is not created
            // here.
            Elem.Orders.Add((CALTADEX.Data.DeliveryOrderExRef)ArraySerializer.Deserialize(Reader, TypeResolver));
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "ErrorDescription":
        Elem.ErrorDescription = Reader.GetString();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles SaveObjectsRequest. Its JSON layout matches ImportObjectsRequest: wrapped DataObj
/// elements under "Objects", plus the APIKey.
/// </summary>
public class TL_Storage_SaveObjectsRequest : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.SaveObjectsRequest Elem = (CALTADEX.Storage.SaveObjectsRequest)Obj;
    Writer.OpenObject();
    if (Elem.Objects != null) {
      Writer.WriteKey("Objects");
      Writer.OpenArray();
      foreach (CALTADEX.Data.DataObj Collection in Elem.Objects) {
        Writer.WriteArrayElement();
        Writer.OpenObject();
        System.Type __Type = Collection.GetType();
        Writer.WriteKey(TypeResolver.GetId(__Type));
        TypeResolver.GetSerializer(__Type).Serialize(Collection, Writer, TypeResolver);
        Writer.CloseObject();
      }
      Writer.CloseArray();
    }
    Writer.WriteKey("APIKey");
    Writer.WriteGuid(Elem.APIKey);
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.SaveObjectsRequest Elem =
      new CALTADEX.Storage.SaveObjectsRequest();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Objects":
        Reader.FindArray();
        if (Reader.FindFirstArrayValue()) {
          do {
            Reader.FindObject();
            string DerivedId = Reader.GetNextKey();
            // Each element is read in the same order as the other wrapped lists: open the wrapper,
            // read the id, deserialize, skip the wrapper.
            Elem.Objects.Add((CALTADEX.Data.DataObj)TypeResolver.GetSerializer(DerivedId).Deserialize(Reader, TypeResolver));
            Reader.SkipCurrentObject();
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "APIKey":
        Elem.APIKey = Reader.GetGuid();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles SaveObjectsResponse, which holds the returned objects, wrapped by type id like the
/// request, and an error description.
/// </summary>
public class TL_Storage_SaveObjectsResponse : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.SaveObjectsResponse Elem = (CALTADEX.Storage.SaveObjectsResponse)Obj;
    Writer.OpenObject();
    if (Elem.Objects != null) {
      Writer.WriteKey("Objects");
      Writer.OpenArray();
      foreach (CALTADEX.Data.DataObj Collection in Elem.Objects) {
        Writer.WriteArrayElement();
        Writer.OpenObject();
        System.Type __Type = Collection.GetType();
        Writer.WriteKey(TypeResolver.GetId(__Type));
        TypeResolver.GetSerializer(__Type).Serialize(Collection, Writer, TypeResolver);
        Writer.CloseObject();
      }
      Writer.CloseArray();
    }
    // ErrorDescription is written only when it is set, so a response without one omits the key.
    if (Elem.ErrorDescription != null) {
      Writer.WriteKey("ErrorDescription");
      Writer.WriteString(Elem.ErrorDescription);
    }
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.SaveObjectsResponse Elem =
      new CALTADEX.Storage.SaveObjectsResponse();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Objects":
        Reader.FindArray();
        if (Reader.FindFirstArrayValue()) {
          do {
            Reader.FindObject();
            string DerivedId = Reader.GetNextKey();
            // The resolver is asked for a serializer by id for each element, so elements of
            // different DataObj subtypes are rebuilt with their own types.
            Elem.Objects.Add((CALTADEX.Data.DataObj)TypeResolver.GetSerializer(DerivedId).Deserialize(Reader, TypeResolver));
            Reader.SkipCurrentObject();
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "ErrorDescription":
        Elem.ErrorDescription = Reader.GetString();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles GetVehiclesRequest, which holds optional filter and sorting objects, the paging values
/// Limit and Offset, and the APIKey.
/// </summary>
public class TL_Storage_GetVehiclesRequest : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetVehiclesRequest Elem = (CALTADEX.Storage.GetVehiclesRequest)Obj;
    Writer.OpenObject();
    // Filter and Sorting are omitted when null and read back through the serializers for their
    // declared types, with no type wrapper.
    if (Elem.Filter != null) {
      Writer.WriteKey("Filter");
      TypeResolver.GetSerializer(typeof(CALTADEX.Data.Filter)).Serialize(Elem.Filter,  Writer, TypeResolver);
    }
    if (Elem.Sorting != null) {
      Writer.WriteKey("Sorting");
      TypeResolver.GetSerializer(typeof(CALTADEX.Data.Sorting)).Serialize(Elem.Sorting,  Writer, TypeResolver);
    }
    // Limit and Offset are integers written unconditionally. No range check is made here in either
    // direction, so zero or negative values pass through unchanged.
    Writer.WriteKey("Limit");
    Writer.WriteInteger(Elem.Limit);
    Writer.WriteKey("Offset");
    Writer.WriteInteger(Elem.Offset);
    Writer.WriteKey("APIKey");
    Writer.WriteGuid(Elem.APIKey);
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetVehiclesRequest Elem =
      new CALTADEX.Storage.GetVehiclesRequest();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Filter":
        // An absent Filter or Sorting key leaves the field as the constructor set it.
        Elem.Filter = (CALTADEX.Data.Filter)TypeResolver.GetSerializer(typeof(CALTADEX.Data.Filter)).Deserialize(Reader, TypeResolver);
        break;
      case "Sorting":
        Elem.Sorting = (CALTADEX.Data.Sorting)TypeResolver.GetSerializer(typeof(CALTADEX.Data.Sorting)).Deserialize(Reader, TypeResolver);
        break;
      case "Limit":
        Elem.Limit = Reader.GetInteger();
        break;
      case "Offset":
        Elem.Offset = Reader.GetInteger();
        break;
      case "APIKey":
        Elem.APIKey = Reader.GetGuid();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles GetVehiclesResponse, which holds a list of VehicleData records and an error description.
/// </summary>
public class TL_Storage_GetVehiclesResponse : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetVehiclesResponse Elem = (CALTADEX.Storage.GetVehiclesResponse)Obj;
    Writer.OpenObject();
    if (Elem.Records != null) {
      Writer.WriteKey("Records");
      Writer.OpenArray();
      // Records share one declared type, so one serializer is fetched before the loop and the
      // elements carry no type wrapper.
      ISerializer ArraySerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetVehiclesResponse.VehicleData));
      foreach (CALTADEX.Storage.GetVehiclesResponse.VehicleData Collection in Elem.Records) {
        Writer.WriteArrayElement();
        ArraySerializer.Serialize(Collection, Writer, TypeResolver);
      }
      Writer.CloseArray();
    }
    if (Elem.ErrorDescription != null) {
      Writer.WriteKey("ErrorDescription");
      Writer.WriteString(Elem.ErrorDescription);
    }
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetVehiclesResponse Elem =
      new CALTADEX.Storage.GetVehiclesResponse();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Records":
        Reader.FindArray();
        if (Reader.FindFirstArrayValue()) {
          // Records are read with the VehicleData serializer, fetched once and only after a first
          // element is found.
          ISerializer ArraySerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetVehiclesResponse.VehicleData));
          do {
            Elem.Records.Add((CALTADEX.Storage.GetVehiclesResponse.VehicleData)ArraySerializer.Deserialize(Reader, TypeResolver));
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "ErrorDescription":
        Elem.ErrorDescription = Reader.GetString();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles one VehicleData record, which holds a vehicle reference, a name and a state.
/// </summary>
public class TL_Storage_GetVehiclesResponse__VehicleData : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetVehiclesResponse.VehicleData Elem = (CALTADEX.Storage.GetVehiclesResponse.VehicleData)Obj;
    Writer.OpenObject();
    if (Elem.Vehicle != null) {
      Writer.WriteKey("Vehicle");
      TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef)).Serialize(Elem.Vehicle,  Writer, TypeResolver);
    }
    if (Elem.Name != null) {
      Writer.WriteKey("Name");
      Writer.WriteString(Elem.Name);
    }
    // State is an enum, so it is always written as its name, even when Vehicle and Name are null
    // and have been omitted.
    Writer.WriteKey("State");
    Writer.WriteString(TypeResolver.GetEnumName(typeof(CALTADEX.Data.VehicleState), Elem.State));
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetVehiclesResponse.VehicleData Elem =
      new CALTADEX.Storage.GetVehiclesResponse.VehicleData();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Vehicle":
        Elem.Vehicle = (CALTADEX.Data.VehicleRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef)).Deserialize(Reader, TypeResolver);
        break;
      case "Name":
        Elem.Name = Reader.GetString();
        break;
      case "State":
        // The name read here must be one that GetEnumName can produce for VehicleState, since
        // GetEnumValue maps it back.
        Elem.State = (CALTADEX.Data.VehicleState)TypeResolver.GetEnumValue(typeof(CALTADEX.Data.VehicleState), Reader.GetString());
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles GetAvailableVehicles, whose only field is the APIKey.
/// </summary>
public class TL_Storage_GetAvailableVehicles : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetAvailableVehicles Elem = (CALTADEX.Storage.GetAvailableVehicles)Obj;
    Writer.OpenObject();
    // Serialize always produces {"APIKey":...}, and Deserialize skips every other key.
    Writer.WriteKey("APIKey");
    Writer.WriteGuid(Elem.APIKey);
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetAvailableVehicles Elem =
      new CALTADEX.Storage.GetAvailableVehicles();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "APIKey":
        Elem.APIKey = Reader.GetGuid();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

/// <summary>
/// Handles GetAvailableVehiclesResponse, which holds a list of VehicleRef values and an error
/// description.
/// </summary>
public class TL_Storage_GetAvailableVehiclesResponse : ISerializer {
  public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetAvailableVehiclesResponse Elem = (CALTADEX.Storage.GetAvailableVehiclesResponse)Obj;
    Writer.OpenObject();
    if (Elem.Vehicles != null) {
      Writer.WriteKey("Vehicles");
      Writer.OpenArray();
      // Unlike the DataObj and DataRef lists, VehicleRef elements share one serializer and are
      // written without a type wrapper.
      ISerializer ArraySerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef));
      foreach (CALTADEX.Data.VehicleRef Collection in Elem.Vehicles) {
        Writer.WriteArrayElement();
        ArraySerializer.Serialize(Collection, Writer, TypeResolver);
      }
      Writer.CloseArray();
    }
    if (Elem.ErrorDescription != null) {
      Writer.WriteKey("ErrorDescription");
      Writer.WriteString(Elem.ErrorDescription);
    }
    Writer.CloseObject();
  }

  public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver) {
    CALTADEX.Storage.GetAvailableVehiclesResponse Elem =
      new CALTADEX.Storage.GetAvailableVehiclesResponse();
    Reader.FindObject();
    for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey()) {
      switch (Key) {
      case "Vehicles":
        Reader.FindArray();
        if (Reader.FindFirstArrayValue()) {
          // The VehicleRef serializer is fetched once, when the first element is found, and is
          // reused for every later element.
          ISerializer ArraySerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef));
          do {
            Elem.Vehicles.Add((CALTADEX.Data.VehicleRef)ArraySerializer.Deserialize(Reader, TypeResolver));
          } while (Reader.FindNextArrayValue());
        }
        break;
      case "ErrorDescription":
        Elem.ErrorDescription = Reader.GetString();
        break;
      default:
        Reader.SkipValue();
        break;
      }
    }
    return Elem;
  }
}

} // namespace
