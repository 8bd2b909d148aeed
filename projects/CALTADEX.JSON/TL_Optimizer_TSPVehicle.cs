/*
 * Converts a TSPVehicle to and from JSON. The object holds a Guid Id, three doubles for Capacity,
 * Volume1 and Volume2, four DateTime fields, two optional GeoPoint locations and two optional
 * string arrays of tags. GeoPoints go through the serializer the resolver returns for that type.
 * Serialize always writes the value-type fields and omits null references. Deserialize takes keys
 * in any order, appends array items and skips unknown keys.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_TSPVehicle : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPVehicle o = (CALTADEX.Optimizer.TSPVehicle)Obj;

            Writer.OpenObject();

            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);

            // Capacity, Volume1 and Volume2 are written as doubles. Each key here must match its
            // case in Deserialize, or the value is skipped on reading.
            Writer.WriteKey("Capacity");
            Writer.WriteDouble(o.Capacity);

            Writer.WriteKey("Volume1");
            Writer.WriteDouble(o.Volume1);

            Writer.WriteKey("Volume2");
            Writer.WriteDouble(o.Volume2);

            Writer.WriteKey("StartDate");
            Writer.WriteDateTime(o.StartDate);

            Writer.WriteKey("EndDate");
            Writer.WriteDateTime(o.EndDate);

            Writer.WriteKey("StartTime");
            Writer.WriteDateTime(o.StartTime);

            Writer.WriteKey("EndTime");
            Writer.WriteDateTime(o.EndTime);

            // StartLocation and EndLocation are emitted only when set, each as a nested object
            // produced by the GeoPoint serializer.
            if (o.StartLocation != null)
            {
                Writer.WriteKey("StartLocation");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(o.StartLocation, Writer, TypeResolver);
            }

            if (o.EndLocation != null)
            {
                Writer.WriteKey("EndLocation");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(o.EndLocation, Writer, TypeResolver);
            }

            // Tag lists become JSON string arrays; a null list is omitted and an empty one is
            // written as [].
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
            CALTADEX.Optimizer.TSPVehicle o = new CALTADEX.Optimizer.TSPVehicle();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;

                    case "Capacity": o.Capacity = Reader.GetDouble(); break;

                    case "Volume1": o.Volume1 = Reader.GetDouble(); break;

                    case "Volume2": o.Volume2 = Reader.GetDouble(); break;

                    case "StartDate": o.StartDate = Reader.GetDateTime(); break;

                    case "EndDate": o.EndDate = Reader.GetDateTime(); break;

                    case "StartTime": o.StartTime = Reader.GetDateTime(); break;

                    case "EndTime": o.EndTime = Reader.GetDateTime(); break;

                    // The resolver is asked for the GeoPoint serializer each time one of these
                    // keys is met, and the result is cast back to GeoPoint.
                    case "StartLocation": o.StartLocation = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver); break;

                    case "EndLocation": o.EndLocation = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver); break;

                    case "Tags":
                        Reader.FindArray();
                        // The do-while runs only when FindFirstArrayValue reports a first element.
                        // For ["x","y"] it adds "x", FindNextArrayValue advances to "y", adds it,
                        // and then the loop ends.
                        if (Reader.FindFirstArrayValue())
                        {
                            do { o.Tags.Add(Reader.GetString()); } while (Reader.FindNextArrayValue());
                        }
                        break;

                    case "BannedTags":
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            // BannedTags is filled the same way, appending to the list the new
                            // vehicle already holds, so a key seen twice concatenates both arrays.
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
