/*
 * Converts a TrackPoint to and from a JSON object with three keys that are always written: "Time"
 * as a DateTime, and "Lat" and "Lon" as doubles.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_TrackPoint : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.TrackPoint v = (CALTADEX.Data.TrackPoint)Obj;
      Writer.OpenObject();
      // None of the three fields is null-checked, so every serialized point carries all three
      // keys.
      Writer.WriteKey("Time");
      Writer.WriteDateTime(v.Time);
      Writer.WriteKey("Lat");
      Writer.WriteDouble(v.Lat);
      Writer.WriteKey("Lon");
      Writer.WriteDouble(v.Lon);
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.TrackPoint v = new CALTADEX.Data.TrackPoint();
      // Keys are read in any order. A missing coordinate keeps the constructed value, and unknown
      // keys are skipped.
      Reader.FindObject();
      String key;
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Time":
            v.Time = Reader.GetDateTime();
            break;
          case "Lat":
            v.Lat = Reader.GetDouble();
            break;
          case "Lon":
            v.Lon = Reader.GetDouble();
            break;
          default:
            Reader.SkipValue();
            break;
        }
      return v;
    }
  }
}
