/*
 * Converts a GetServiceAreaVehicles request to and from JSON. Serialize writes the nested Area and
 * Vehicle references through serializers obtained from the ITypeResolver. It passes the same
 * writer and resolver down, so the nested objects are emitted inline, and then writes the
 * OnlyAssigned flag and APIKey. Deserialize mirrors this by sending each key to the matching
 * reader call or nested serializer.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // assigned but not used
using System;
using CALTADEX.JSON;
namespace CALTADEX.JSON
{
  public class TL_Storage_GetServiceAreaVehicles : ISerializer
  {
    public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Storage.GetServiceAreaVehicles TypedObj = (CALTADEX.Storage.GetServiceAreaVehicles )Obj;
      Writer.OpenObject();
      // Null references are left out rather than written as JSON null, so a reader sees the key
      // only when the reference is set.
      if (null != TypedObj.Area)
      {
        // type: CALTADEX.Data.ServiceAreaRef
        Writer.WriteKey("Area");
        TypeResolver.GetSerializer(typeof(CALTADEX.Data.ServiceAreaRef)).Serialize(TypedObj.Area, Writer, TypeResolver);
      }
      if (null != TypedObj.Vehicle)
      {
        // type: CALTADEX.Data.VehicleRef
        Writer.WriteKey("Vehicle");
        TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef)).Serialize(TypedObj.Vehicle, Writer, TypeResolver);
      }
      // type: System.Boolean
      Writer.WriteKey("OnlyAssigned");
      Writer.WriteBool(TypedObj.OnlyAssigned);
      // type: System.Guid
      Writer.WriteKey("APIKey");
      Writer.WriteGuid(TypedObj.APIKey);
      Writer.CloseObject();
    }

    public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Storage.GetServiceAreaVehicles TypedObj = new CALTADEX.Storage.GetServiceAreaVehicles();
      Reader.FindObject();
      for (string fld = Reader.GetNextKey(); null != fld; fld = Reader.GetNextKey())
      {
        switch (fld)
        {
          case "Area":
            // The nested deserializer reads the value at the reader's current position; an absent
            // key leaves Area as constructed.
            TypedObj.Area = (CALTADEX.Data.ServiceAreaRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.ServiceAreaRef)).Deserialize(Reader, TypeResolver);
            continue;
          case "Vehicle":
            TypedObj.Vehicle = (CALTADEX.Data.VehicleRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef)).Deserialize(Reader, TypeResolver);
            continue;
          case "OnlyAssigned":
            TypedObj.OnlyAssigned = Reader.GetBool();
            continue;
          case "APIKey":
            TypedObj.APIKey = Reader.GetGuid();
            continue;
          default:
            Reader.SkipValue();
            continue;
        }
      }
      return TypedObj;
    }
  }
}
