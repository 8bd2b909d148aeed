/*
 * Serializes a DepartureTimeFromImporter as a JSON object with one optional "Value" string key,
 * and creates a new instance from such an object on read.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_DepartureTimeFromImporter : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DepartureTimeFromImporter v = (CALTADEX.Data.DepartureTimeFromImporter)Obj;
      Writer.OpenObject();
      // Value is written only when not null. Otherwise the object is empty and the field keeps its
      // constructed value on read.
      if (v.Value != null)
      {
        Writer.WriteKey("Value");
        Writer.WriteString(v.Value);
      }
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DepartureTimeFromImporter v = new CALTADEX.Data.DepartureTimeFromImporter();
      Reader.FindObject();
      String key;
      // Only "Value" is recognised. Every other key is skipped so the reader moves past its value.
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
