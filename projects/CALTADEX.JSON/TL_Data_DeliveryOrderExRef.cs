/*
 * Serializes a DeliveryOrderExRef as a JSON object with exactly two GUID keys, "Id" and "Version",
 * and reads the same shape back. No field is optional on write.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_DeliveryOrderExRef : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DeliveryOrderExRef v = (CALTADEX.Data.DeliveryOrderExRef)Obj;
      Writer.OpenObject();
      // Both GUIDs are written even when they hold default values, so the output always has two
      // keys.
      Writer.WriteKey("Id");
      Writer.WriteGuid(v.Id);
      Writer.WriteKey("Version");
      Writer.WriteGuid(v.Version);
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DeliveryOrderExRef v = new CALTADEX.Data.DeliveryOrderExRef();
      Reader.FindObject();
      String key;
      // On read, a missing "Id" or "Version" keeps the constructor's value. Unknown keys are
      // skipped.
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
