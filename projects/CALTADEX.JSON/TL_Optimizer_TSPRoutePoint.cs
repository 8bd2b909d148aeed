/*
 * Converts one TSP route point to and from JSON. Serialize writes the Orders list as an array of
 * guids when it is not null, then the ArrivalTime through the writer's date-time form. It finishes
 * with the ArrivalTrack, written through the resolver's TSP track serializer when it is set.
 * Deserialize handles the three keys in any order: it appends guids to the point's Orders list and
 * hands ArrivalTrack to the nested serializer.
 */
using System;
using CALTADEX.Optimizer;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_TSPRoutePoint : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPRoutePoint obj = (CALTADEX.Optimizer.TSPRoutePoint)Obj;
            Writer.OpenObject();
            if (obj.Orders != null)
            {
                Writer.WriteKey("Orders");
                Writer.OpenArray();
                {
                    foreach (System.Guid nestedObj in obj.Orders)
                    {
                        Writer.WriteArrayElement();
                        Writer.WriteGuid(nestedObj);
                    }
                }
                Writer.CloseArray();
            }
            Writer.WriteKey("ArrivalTime");
            // ArrivalTime is written without a check, so unlike Orders and ArrivalTrack it is
            // present in every output.
            Writer.WriteDateTime(obj.ArrivalTime);
            if (obj.ArrivalTrack != null)
            {
                Writer.WriteKey("ArrivalTrack");
                TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPTrack)).Serialize(obj.ArrivalTrack, Writer, TypeResolver);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPRoutePoint obj = new CALTADEX.Optimizer.TSPRoutePoint();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Orders":
                    {
                        Reader.FindArray();
                        // An empty array leaves Orders untouched. If the key appears with two
                        // arrays, the elements of both are appended in input order.
                        if (Reader.FindFirstArrayValue())
                        {
                            do
                            {
                                obj.Orders.Add(Reader.GetGuid());
                            } while (Reader.FindNextArrayValue());
                        }
                        break;
                    }
                    case "ArrivalTime":
                    {
                        obj.ArrivalTime = Reader.GetDateTime();
                        break;
                    }
                    case "ArrivalTrack":
                    {
                        // The track is read as a plain nested object whose serializer is chosen by
                        // its declared type, which matches how Serialize wrote it.
                        obj.ArrivalTrack = (CALTADEX.Optimizer.TSPTrack)TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPTrack)).Deserialize(Reader, TypeResolver);
                        break;
                    }
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return obj;
        }
    }
}
