/*
 * Maps a Constant to a flat JSON object and back. StringValue and Name are optional strings, and
 * Id, Active and Version are always written. Deserialize starts from a new Constant and overwrites
 * only the fields whose keys it finds.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_Constant : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.Constant v = (CALTADEX.Data.Constant)Obj;
      Writer.OpenObject();
      // Both string fields are left out when null. The value fields that follow are written
      // unconditionally, so every output has at least the Id, Active and Version keys.
      if (v.StringValue != null)
      {
        Writer.WriteKey("StringValue");
        Writer.WriteString(v.StringValue);
      }
      if (v.Name != null)
      {
        Writer.WriteKey("Name");
        Writer.WriteString(v.Name);
      }
      // Id and Version are both written with WriteGuid and read back with GetGuid. The two calls
      // must stay paired for each key.
      Writer.WriteKey("Id");
      Writer.WriteGuid(v.Id);
      Writer.WriteKey("Active");
      Writer.WriteBool(v.Active);
      Writer.WriteKey("Version");
      Writer.WriteGuid(v.Version);
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.Constant v = new CALTADEX.Data.Constant();
      Reader.FindObject();
      String key;
      // Each known key is dispatched by name, so the order written by Serialize does not matter on
      // read. If a key occurs twice, the later value wins. Anything else is skipped.
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "StringValue":
            v.StringValue = Reader.GetString();
            break;
          case "Name":
            v.Name = Reader.GetString();
            break;
          case "Id":
            v.Id = Reader.GetGuid();
            break;
          case "Active":
            v.Active = Reader.GetBool();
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
