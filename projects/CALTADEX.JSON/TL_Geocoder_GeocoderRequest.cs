/*
 * Converts a GeocoderRequest to and from a JSON object whose only member is APIKey, written with
 * WriteGuid on every call and read back with GetGuid.
 */
using CALTADEX.Geocoder;

namespace CALTADEX.JSON {
    public class TL_Geocoder_GeocoderRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            GeocoderRequest item = (GeocoderRequest)Obj;
            Writer.OpenObject();
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(item.APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            GeocoderRequest item = new GeocoderRequest();
            Reader.FindObject();
            // Keys other than APIKey are skipped; if APIKey is absent, the property keeps its
            // constructor value.
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "APIKey":
                        item.APIKey = Reader.GetGuid();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }
}
