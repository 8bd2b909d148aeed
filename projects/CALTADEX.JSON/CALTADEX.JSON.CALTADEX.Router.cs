/*
 * Converts the router's messages and route structures to and from JSON objects. RouterRequest and
 * RouterResponse are flat, while Route nests an array of RoutePoint objects, and each RoutePoint
 * nests a GeoPoint location and an array of TrackPoint objects. Serializing a Route therefore
 * calls down through the RoutePoint serializer into the GeoPoint and TrackPoint serializers
 * fetched from the ITypeResolver, with each element serializer looked up once per array rather
 * than once per element. Deserialize mirrors this: a new object is filled key by key, nested
 * values are handed to the resolver's serializers, and array elements are appended to the lists
 * the new objects hold.
 */
using System.Text;

namespace CALTADEX.JSON
{
    /// <summary>
    /// Holds only an optional error text, so a response whose ErrorDescription is null is written
    /// as an object with no keys.
    /// </summary>
    public class TL_Router_RouterResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Router.RouterResponse _Obj = (CALTADEX.Router.RouterResponse)Obj;
            
            Writer.OpenObject();
            
            if (_Obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(_Obj.ErrorDescription);
            }
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Router.RouterResponse obj = new CALTADEX.Router.RouterResponse();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "ErrorDescription":
                        obj.ErrorDescription = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Carries just the APIKey Guid, which is written on every call.
    /// </summary>
    public class TL_Router_RouterRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Router.RouterRequest _Obj = (CALTADEX.Router.RouterRequest)Obj;
            
            Writer.OpenObject();
            
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(_Obj.APIKey);
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Router.RouterRequest obj = new CALTADEX.Router.RouterRequest();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "APIKey":
                        obj.APIKey = Reader.GetGuid();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    public class TL_Router_RoutePoint : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Router.RoutePoint _Obj = (CALTADEX.Router.RoutePoint)Obj;
            
            Writer.OpenObject();
            
            // Location is delegated to the resolver's GeoPoint serializer and left out when null;
            // on reading, a missing "Location" key leaves the field as a new RoutePoint holds it.
            if (_Obj.Location != null)
            {
                Writer.WriteKey("Location");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(_Obj.Location, Writer, TypeResolver);
            }
            
            // WaitTime and the two window bounds are value types, so they are written on every
            // call as TimeSpan and DateTime values in the writer's own formats.
            Writer.WriteKey("WaitTime");
            Writer.WriteTimeSpan(_Obj.WaitTime);
            
            Writer.WriteKey("WindowStart");
            Writer.WriteDateTime(_Obj.WindowStart);
            
            Writer.WriteKey("WindowEnd");
            Writer.WriteDateTime(_Obj.WindowEnd);
            
            if (_Obj.Track != null)
            {
                Writer.WriteKey("Track");
                Writer.OpenArray();
                // The TrackPoint serializer is fetched once before the loop and reused for every
                // element: a track of 200 points makes one resolver call instead of 200.
                ISerializer __Ser = TypeResolver.GetSerializer(typeof(CALTADEX.Data.TrackPoint));
                foreach (CALTADEX.Data.TrackPoint __Val in _Obj.Track)
                {
                    Writer.WriteArrayElement();
                    __Ser.Serialize(__Val, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Router.RoutePoint obj = new CALTADEX.Router.RoutePoint();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Location":
                        obj.Location = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver);
                        break;
                        
                    case "WaitTime":
                        obj.WaitTime = Reader.GetTimeSpan();
                        break;
                        
                    case "WindowStart":
                        obj.WindowStart = Reader.GetDateTime();
                        break;
                        
                    case "WindowEnd":
                        obj.WindowEnd = Reader.GetDateTime();
                        break;
                        
                    case "Track":
                    {
                        // FindArray positions the reader on the Track array; FindFirstArrayValue
                        // returns false for an empty array, in which case the resolver is not
                        // consulted at all.
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            ISerializer __Ser = TypeResolver.GetSerializer(typeof(CALTADEX.Data.TrackPoint));
                            // Each element is appended to the Track list of the new RoutePoint, so
                            // its constructor must leave Track non-null; a second "Track" key
                            // appends to that same list rather than replacing it.
                            do { obj.Track.Add((CALTADEX.Data.TrackPoint)__Ser.Deserialize(Reader, TypeResolver)); }
                            while (Reader.FindNextArrayValue());
                        }
                        break;
                    }
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    public class TL_Router_Route : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Router.Route _Obj = (CALTADEX.Router.Route)Obj;
            
            Writer.OpenObject();
            
            if (_Obj.Points != null)
            {
                Writer.WriteKey("Points");
                Writer.OpenArray();
                // Each point goes through the resolver's RoutePoint serializer rather than a
                // direct call, so whichever serializer is registered for that type decides how
                // points inside a Route are written, including their nested tracks.
                ISerializer __Ser = TypeResolver.GetSerializer(typeof(CALTADEX.Router.RoutePoint));
                foreach (CALTADEX.Router.RoutePoint __Val in _Obj.Points)
                {
                    Writer.WriteArrayElement();
                    __Ser.Serialize(__Val, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Router.Route obj = new CALTADEX.Router.Route();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Points":
                    {
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            ISerializer __Ser = TypeResolver.GetSerializer(typeof(CALTADEX.Router.RoutePoint));
                            // Points read back keep their array order. An empty Points array
                            // leaves the list as constructed, which is the same result as a Route
                            // written with Points null.
                            do { obj.Points.Add((CALTADEX.Router.RoutePoint)__Ser.Deserialize(Reader, TypeResolver)); }
                            while (Reader.FindNextArrayValue());
                        }
                        break;
                    }
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
}
