/*
 * Writes a DriverRef as a JSON object with its two GUIDs, "Id" and "Version", and reads that shape
 * back into a new DriverRef.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_DriverRef : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DriverRef v = (CALTADEX.Data.DriverRef)Obj;
      Writer.OpenObject();
      // Both GUIDs are always written, since neither field is null-checked, and the output has
      // exactly two keys.
      Writer.WriteKey("Id");
      Writer.WriteGuid(v.Id);
      Writer.WriteKey("Version");
      Writer.WriteGuid(v.Version);
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DriverRef v = new CALTADEX.Data.DriverRef();
      Reader.FindObject();
      String key;
      // Keys may come in any order. A key that is absent keeps the constructor's value, and
      // unknown keys are skipped.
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
