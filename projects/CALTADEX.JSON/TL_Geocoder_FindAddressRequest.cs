/*
 * Converts a FindAddressRequest to and from a JSON object holding an optional nested AddressToFind
 * and an APIKey. The address is written by the serializer the resolver returns for AddressInfo and
 * omitted when null, while APIKey is written on every call.
 */
using CALTADEX.Geocoder;
using CALTADEX.Data;

namespace CALTADEX.JSON {
    public class TL_Geocoder_FindAddressRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            FindAddressRequest item = (FindAddressRequest)Obj;
            Writer.OpenObject();
            if(item.AddressToFind != null)
            {
                Writer.WriteKey("AddressToFind");
                TypeResolver.GetSerializer(typeof(AddressInfo)).Serialize(item.AddressToFind, Writer, TypeResolver);
            }
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(item.APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            FindAddressRequest item = new FindAddressRequest();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "AddressToFind":
                        // The resolved AddressInfo serializer reads the nested object at the
                        // current position, and its result is cast back to AddressInfo.
                        item.AddressToFind = (AddressInfo)TypeResolver.GetSerializer(typeof(AddressInfo)).Deserialize(Reader, TypeResolver);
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
}
