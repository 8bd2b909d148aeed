/*
 * Writes a VehicleRef as a JSON object with two GUID keys, "Id" and "Version", and builds a new
 * VehicleRef from such an object.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_VehicleRef : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.VehicleRef v = (CALTADEX.Data.VehicleRef)Obj;
      Writer.OpenObject();
      // Both GUIDs are always written, with no null check, so the output has exactly these two
      // keys.
      Writer.WriteKey("Id");
      Writer.WriteGuid(v.Id);
      Writer.WriteKey("Version");
      Writer.WriteGuid(v.Version);
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.VehicleRef v = new CALTADEX.Data.VehicleRef();
      Reader.FindObject();
      // Only "Id" and "Version" are recognised. Other keys are skipped, and absent ones leave the
      // constructed values.
      String key;
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Id":
            v.Id = Reader.GetGuid();
            break;
          case "Version":
            v.Version = Reader.GetGuid();
            break;
          default:
            Reader.SkipValue();
            break;
        }
      return v;
    }
  }
}
