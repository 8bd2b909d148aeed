/*
 * Round-trips a DepartureDateFromImporter through a JSON object whose only key, "Value", is a
 * string written only when not null.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_DepartureDateFromImporter : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DepartureDateFromImporter v = (CALTADEX.Data.DepartureDateFromImporter)Obj;
      Writer.OpenObject();
      // When Value is null the object is written empty. Reading it back keeps whatever Value the
      // constructor gives.
      if (v.Value != null)
      {
        Writer.WriteKey("Value");
        Writer.WriteString(v.Value);
      }
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DepartureDateFromImporter v = new CALTADEX.Data.DepartureDateFromImporter();
      Reader.FindObject();
      String key;
      // The read loop ends when GetNextKey returns null. Any unmatched key is skipped with
      // SkipValue.
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Value":
            v.Value = Reader.GetString();
            break;
          default:
            Reader.SkipValue();
            break;
        }
      return v;
    }
  }
}
