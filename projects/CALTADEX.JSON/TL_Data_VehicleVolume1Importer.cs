/*
 * Round-trips a VehicleVolume1Importer through a JSON object with one optional "Value" string key.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_VehicleVolume1Importer : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.VehicleVolume1Importer v = (CALTADEX.Data.VehicleVolume1Importer)Obj;
      Writer.OpenObject();
      // A null Value produces an empty object. On read, Value then keeps the constructor's value.
      if (v.Value != null)
      {
        Writer.WriteKey("Value");
        Writer.WriteString(v.Value);
      }
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.VehicleVolume1Importer v = new CALTADEX.Data.VehicleVolume1Importer();
      Reader.FindObject();
      String key;
      // The loop stops when GetNextKey returns null. Every key except "Value" is skipped with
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
