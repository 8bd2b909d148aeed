/*
 * Converts a GetServiceAreaVehiclesResponse, which holds a list of ServiceAreaToVehicle records
 * plus an optional error description, to and from JSON. Each record is handled by the serializer
 * the ITypeResolver returns for ServiceAreaToVehicle, so the record layout is defined there, not
 * here.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // assigned but not used
using System;
using System.Collections.Generic;
using CALTADEX.JSON;
namespace CALTADEX.JSON
{
  public class TL_Storage_GetServiceAreaVehiclesResponse : ISerializer
  {
    public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Storage.GetServiceAreaVehiclesResponse TypedObj = (CALTADEX.Storage.GetServiceAreaVehiclesResponse )Obj;
      Writer.OpenObject();
      if (null != TypedObj.Records)
      {
        // type: System.Collections.Generic.List`1[CALTADEX.Data.ServiceAreaToVehicle]
        Writer.WriteKey("Records");
        Writer.OpenArray();
        // Resolved once before the loop and reused for every element rather than looked up per
        // record.
        ISerializer Ser2 = TypeResolver.GetSerializer(typeof(CALTADEX.Data.ServiceAreaToVehicle));
        foreach (CALTADEX.Data.ServiceAreaToVehicle Itm2 in TypedObj.Records)
        {
          Writer.WriteArrayElement();
          Ser2.Serialize(Itm2, Writer, TypeResolver);
        }
        Writer.CloseArray();
      }
      if (null != TypedObj.ErrorDescription)
      {
        // type: System.String
        Writer.WriteKey("ErrorDescription");
        Writer.WriteString(TypedObj.ErrorDescription);
      }
      Writer.CloseObject();
    }

    public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Storage.GetServiceAreaVehiclesResponse TypedObj = new CALTADEX.Storage.GetServiceAreaVehiclesResponse();
      Reader.FindObject();
      for (string fld = Reader.GetNextKey(); null != fld; fld = Reader.GetNextKey())
      {
        switch (fld)
        {
          case "Records":
            Reader.FindArray();
            // An empty array, such as "Records": [], makes FindFirstArrayValue false, so no
            // records are added and no element serializer is resolved.
            if (Reader.FindFirstArrayValue())
            {
              ISerializer Ser2 = TypeResolver.GetSerializer(typeof(CALTADEX.Data.ServiceAreaToVehicle));
              do
              {
                // Items are appended to the instance's existing Records list, so deserialization
                // adds to whatever the constructor placed there.
                TypedObj.Records.Add((CALTADEX.Data.ServiceAreaToVehicle)Ser2.Deserialize(Reader, TypeResolver));
              }
              while (Reader.FindNextArrayValue());
            }
            // Here break only leaves the switch; the for loop still advances to the next key, just
            // as continue would.
            break;
          case "ErrorDescription":
            TypedObj.ErrorDescription = Reader.GetString();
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
