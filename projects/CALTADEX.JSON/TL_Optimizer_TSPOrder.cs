/*
 * Converts a TSPOrder to and from JSON. The object holds a Guid Id, four DateTime fields, a
 * TimeSpan stay time, three doubles, two optional GeoPoint objects and two optional string arrays.
 * GeoPoints go to whatever serializer the resolver returns for that type, so their layout lives
 * there. Serialize omits any null reference field. Deserialize reads keys in any order, appends
 * array items to the lists the new object holds and skips unknown keys.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_TSPOrder : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPOrder o = (CALTADEX.Optimizer.TSPOrder)Obj;

            Writer.OpenObject();

            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);

            Writer.WriteKey("StartDate");
            Writer.WriteDateTime(o.StartDate);

            Writer.WriteKey("EndDate");
            Writer.WriteDateTime(o.EndDate);

            Writer.WriteKey("StartTime");
            Writer.WriteDateTime(o.StartTime);

            Writer.WriteKey("EndTime");
            Writer.WriteDateTime(o.EndTime);

            // StayTime uses the TimeSpan writer and must be read back with GetTimeSpan below for
            // the value to round-trip.
            Writer.WriteKey("StayTime");
            Writer.WriteTimeSpan(o.StayTime);

            // Each location is written only when set, and the same GeoPoint serializer handles
            // both Location and StoreLocation.
            if (o.Location != null)
            {
                Writer.WriteKey("Location");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(o.Location, Writer, TypeResolver);
            }

            if (o.StoreLocation != null)
            {
                Writer.WriteKey("StoreLocation");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(o.StoreLocation, Writer, TypeResolver);
            }

            Writer.WriteKey("Weight");
            Writer.WriteDouble(o.Weight);

            Writer.WriteKey("Volume1");
            Writer.WriteDouble(o.Volume1);

            Writer.WriteKey("Volume2");
            Writer.WriteDouble(o.Volume2);

            // Tags and BannedTags are each written as a JSON array of strings, with
            // WriteArrayElement called before every element. An empty list gives an empty array; a
            // null one leaves the key out.
            if (o.Tags != null)
            {
                Writer.WriteKey("Tags");
                Writer.OpenArray();
                foreach (string i in o.Tags)
                {
                    Writer.WriteArrayElement();
                    Writer.WriteString(i);
                }
                Writer.CloseArray();
            }

            if (o.BannedTags != null)
            {
                Writer.WriteKey("BannedTags");
                Writer.OpenArray();
                foreach (string i in o.BannedTags)
                {
                    Writer.WriteArrayElement();
                    Writer.WriteString(i);
                }
                Writer.CloseArray();
            }

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPOrder o = new CALTADEX.Optimizer.TSPOrder();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;

                    case "StartDate": o.StartDate = Reader.GetDateTime(); break;

                    case "EndDate": o.EndDate = Reader.GetDateTime(); break;

                    case "StartTime": o.StartTime = Reader.GetDateTime(); break;

                    case "EndTime": o.EndTime = Reader.GetDateTime(); break;

                    case "StayTime": o.StayTime = Reader.GetTimeSpan(); break;

                    case "Location": o.Location = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver); break;

                    case "StoreLocation": o.StoreLocation = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver); break;

                    case "Weight": o.Weight = Reader.GetDouble(); break;

                    case "Volume1": o.Volume1 = Reader.GetDouble(); break;

                    case "Volume2": o.Volume2 = Reader.GetDouble(); break;

                    case "Tags":
                        // The do-while runs only when FindFirstArrayValue returns true, which
                        // guards the empty-array case. For ["a","b"] it adds "a",
                        // FindNextArrayValue moves to "b", and the loop ends after adding it.
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            // Elements are appended to the list the new object already holds
                            // rather than replacing it, so a Tags key that appears twice
                            // concatenates both arrays.
                            do { o.Tags.Add(Reader.GetString()); } while (Reader.FindNextArrayValue());
                        }
                        break;

                    case "BannedTags":
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            do { o.BannedTags.Add(Reader.GetString()); } while (Reader.FindNextArrayValue());
                        }
                        break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
