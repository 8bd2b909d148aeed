/*
 * Converts a PlannedRoutePoint to and from JSON. Location, DepartureTrack and each element of
 * Tasks are delegated to the serializers TypeResolver returns for GeoPoint, Track and
 * DeliveryTaskRef. Address is an optional string. The times, durations, weights and volumes are
 * written unconditionally with the matching date, time-span and double writers. Deserialize builds
 * a new point and sets each field whose key appears, so keys can arrive in any order and unknown
 * ones are skipped.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_PlannedRoutePoint : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.PlannedRoutePoint v = (CALTADEX.Data.PlannedRoutePoint)Obj;
      Writer.OpenObject();
      // Index is written first, but the reader does not depend on key order.
      Writer.WriteKey("Index");
      Writer.WriteInteger(v.Index);
      // Reference-typed fields are written only when not null. On read, an absent key keeps the
      // constructor's value.
      if (v.Location != null)
      {
        Writer.WriteKey("Location");
        TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(v.Location, Writer, TypeResolver);
      }
      if (v.Tasks != null)
      {
        Writer.WriteKey("Tasks");
        Writer.OpenArray();
        // The DeliveryTaskRef serializer is resolved once for the whole list, and each element is
        // preceded by a WriteArrayElement call.
        ISerializer s = TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTaskRef));
        foreach (var e in v.Tasks)
        {
          Writer.WriteArrayElement();
          s.Serialize(e, Writer, TypeResolver);
        }
        Writer.CloseArray();
      }
      // DepartureTrack is written as a nested object by the Track serializer, under its own key.
      if (v.DepartureTrack != null)
      {
        Writer.WriteKey("DepartureTrack");
        TypeResolver.GetSerializer(typeof(CALTADEX.Data.Track)).Serialize(v.DepartureTrack, Writer, TypeResolver);
      }
      if (v.Address != null)
      {
        Writer.WriteKey("Address");
        Writer.WriteString(v.Address);
      }
      // The four DateTime fields go through WriteDateTime and the two TimeSpan fields through
      // WriteTimeSpan. Each must be read back with the matching GetDateTime or GetTimeSpan call.
      Writer.WriteKey("ArrivalTime");
      Writer.WriteDateTime(v.ArrivalTime);
      Writer.WriteKey("WaitTime");
      Writer.WriteTimeSpan(v.WaitTime);
      Writer.WriteKey("StayTime");
      Writer.WriteTimeSpan(v.StayTime);
      Writer.WriteKey("StartDate");
      Writer.WriteDateTime(v.StartDate);
      Writer.WriteKey("EndDate");
      Writer.WriteDateTime(v.EndDate);
      Writer.WriteKey("StartTime");
      Writer.WriteDateTime(v.StartTime);
      Writer.WriteKey("EndTime");
      Writer.WriteDateTime(v.EndTime);
      // Each weight and volume comes in an Up and a Down pair, and all six are written as doubles
      // even when zero.
      Writer.WriteKey("UpWeight");
      Writer.WriteDouble(v.UpWeight);
      Writer.WriteKey("DownWeight");
      Writer.WriteDouble(v.DownWeight);
      Writer.WriteKey("UpVolume1");
      Writer.WriteDouble(v.UpVolume1);
      Writer.WriteKey("DownVolume1");
      Writer.WriteDouble(v.DownVolume1);
      Writer.WriteKey("UpVolume2");
      Writer.WriteDouble(v.UpVolume2);
      Writer.WriteKey("DownVolume2");
      Writer.WriteDouble(v.DownVolume2);
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.PlannedRoutePoint v = new CALTADEX.Data.PlannedRoutePoint();
      Reader.FindObject();
      String key;
      // Each recognised key sets one field. A repeated scalar key overwrites the earlier value,
      // while a repeated "Tasks" key appends more items.
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Index":
            v.Index = Reader.GetInteger();
            break;
          case "Location":
            v.Location = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver);
            break;
          case "Tasks":
            {
              Reader.FindArray();
              // For an empty array, FindFirstArrayValue returns false, so no serializer is
              // resolved and Tasks stays as constructed.
              if (Reader.FindFirstArrayValue())
              {
                ISerializer s = TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryTaskRef));
                do
                {
                  // Items are added to the existing Tasks list, which must therefore already exist
                  // on a new PlannedRoutePoint.
                  v.Tasks.Add((CALTADEX.Data.DeliveryTaskRef)s.Deserialize(Reader, TypeResolver));
                }
                while (Reader.FindNextArrayValue());
              }
              break;
            }
          case "DepartureTrack":
            // The Track serializer reads the nested object in full. Its result is cast back to
            // Track.
            v.DepartureTrack = (CALTADEX.Data.Track)TypeResolver.GetSerializer(typeof(CALTADEX.Data.Track)).Deserialize(Reader, TypeResolver);
            break;
          case "Address":
            v.Address = Reader.GetString();
            break;
          case "ArrivalTime":
            // Each value is read with the getter that matches its writer in Serialize, so a change
            // to one side must be mirrored on the other.
            v.ArrivalTime = Reader.GetDateTime();
            break;
          case "WaitTime":
            v.WaitTime = Reader.GetTimeSpan();
            break;
          case "StayTime":
            v.StayTime = Reader.GetTimeSpan();
            break;
          case "StartDate":
            v.StartDate = Reader.GetDateTime();
            break;
          case "EndDate":
            v.EndDate = Reader.GetDateTime();
            break;
          case "StartTime":
            v.StartTime = Reader.GetDateTime();
            break;
          case "EndTime":
            v.EndTime = Reader.GetDateTime();
            break;
          case "UpWeight":
            v.UpWeight = Reader.GetDouble();
            break;
          case "DownWeight":
            v.DownWeight = Reader.GetDouble();
            break;
          case "UpVolume1":
            v.UpVolume1 = Reader.GetDouble();
            break;
          case "DownVolume1":
            v.DownVolume1 = Reader.GetDouble();
            break;
          case "UpVolume2":
            v.UpVolume2 = Reader.GetDouble();
            break;
          case "DownVolume2":
            v.DownVolume2 = Reader.GetDouble();
            break;
          default:
            Reader.SkipValue();
            break;
        }
      return v;
    }
  }
}
