/*
 * Converts three geocoder message types to and from JSON objects. The nearest-address request
 * carries an optional nested Location, written with the serializer resolved for GeoPoint, plus an
 * APIKey written on every call. The geocoder response carries only ErrorDescription, and the
 * nearest-address response adds a Result array of AddressInfo objects. Null reference members are
 * left out on write and keep their constructor values on read; unknown keys are skipped.
 */
using CALTADEX.Geocoder;
using CALTADEX.Data;

namespace CALTADEX.JSON {
    public class TL_Geocoder_FindNearestAddressRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            FindNearestAddressRequest item = (FindNearestAddressRequest)Obj;
            Writer.OpenObject();
            // A null Location leaves the key out, so the deserialized request keeps the
            // constructor's Location.
            if(item.Location != null)
            {
                Writer.WriteKey("Location");
                TypeResolver.GetSerializer(typeof(GeoPoint)).Serialize(item.Location, Writer, TypeResolver);
            }
            // APIKey has no null check and is written with WriteGuid on every call, then read back
            // with GetGuid.
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(item.APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            FindNearestAddressRequest item = new FindNearestAddressRequest();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Location":
                        item.Location = (GeoPoint)TypeResolver.GetSerializer(typeof(GeoPoint)).Deserialize(Reader, TypeResolver);
                        break;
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

    public class TL_Geocoder_GeocoderResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            GeocoderResponse item = (GeocoderResponse)Obj;
            Writer.OpenObject();
            // ErrorDescription is the only member written, and only when non-null.
            if(item.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(item.ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            GeocoderResponse item = new GeocoderResponse();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "ErrorDescription":
                        item.ErrorDescription = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }

    public class TL_Geocoder_FindNearestAddressResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            FindNearestAddressResponse item = (FindNearestAddressResponse)Obj;
            Writer.OpenObject();
            // A null Result omits the key, while an empty list is written as an empty array.
            if(item.Result != null)
            {
                Writer.WriteKey("Result");
                Writer.OpenArray();
                // The AddressInfo serializer is resolved once for the whole array.
                ISerializer addressSerializer = TypeResolver.GetSerializer(typeof(AddressInfo));
                foreach(AddressInfo address in item.Result)
                {
                    Writer.WriteArrayElement();
                    addressSerializer.Serialize(address, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            if(item.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(item.ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            FindNearestAddressResponse item = new FindNearestAddressResponse();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "Result":
                        // An empty Result array makes FindFirstArrayValue return false, so nothing
                        // is added.
                        Reader.FindArray();
                        if(Reader.FindFirstArrayValue())
                        {
                            ISerializer addressInfoSerializer = TypeResolver.GetSerializer(typeof(AddressInfo));
                            do
                            {
                                // Addresses are appended to the Result list already on the new
                                // response, which must be non-null after construction; a repeated
                                // Result key appends its addresses after the earlier ones.
                                item.Result.Add((AddressInfo)addressInfoSerializer.Deserialize(Reader, TypeResolver));
                            }
                            while(Reader.FindNextArrayValue());
                        }
                        break;
                    case "ErrorDescription":
                        item.ErrorDescription = Reader.GetString();
                        break;
                    default:
                        // Unknown keys are consumed whole so the key loop stays in step.
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }
}
