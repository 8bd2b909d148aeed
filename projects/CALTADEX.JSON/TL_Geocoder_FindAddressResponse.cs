/*
 * Converts a geocoder find-address response to and from JSON through the writer and reader
 * abstractions. Serialize writes the Result list as an array and hands each element to the
 * serializer the type resolver returns for the address info type. It then writes ErrorDescription
 * as a string, and it leaves out either key when its field is null. Deserialize walks the keys in
 * any order, fills the same two fields and skips any key it does not know, so the two methods
 * agree on key names but not on key order.
 */
using System.Text;
using CALTADEX.Geocoder;
using CALTADEX.Communication;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
    public class TL_Geocoder_FindAddressResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Geocoder.FindAddressResponse obj = (CALTADEX.Geocoder.FindAddressResponse)Obj;
            Writer.OpenObject();
            if (obj.Result != null)
            {
                Writer.WriteKey("Result");
                Writer.OpenArray();
                {
                    // The element serializer is looked up once, before the loop, and reused for
                    // every address instead of being looked up per element.
                    ISerializer nested = TypeResolver.GetSerializer(typeof(CALTADEX.Data.AddressInfo));
                    foreach (CALTADEX.Data.AddressInfo nestedObj in obj.Result)
                    {
                        // WriteArrayElement is called before every element, including the first,
                        // so any separators between elements are left to the writer.
                        Writer.WriteArrayElement();
                        nested.Serialize(nestedObj, Writer, TypeResolver);
                    }
                }
                Writer.CloseArray();
            }
            if (obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(obj.ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Geocoder.FindAddressResponse obj = new CALTADEX.Geocoder.FindAddressResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Result":
                    {
                        Reader.FindArray();
                        // An empty array makes FindFirstArrayValue false, so nothing is added and
                        // no nested serializer is requested. Elements are appended to the list the
                        // new response holds, so a Result key that appears twice adds the elements
                        // of both arrays.
                        if (Reader.FindFirstArrayValue())
                        {
                            ISerializer nested = TypeResolver.GetSerializer(typeof(CALTADEX.Data.AddressInfo));
                            do
                            {
                                obj.Result.Add((CALTADEX.Data.AddressInfo)nested.Deserialize(Reader, TypeResolver));
                            } while (Reader.FindNextArrayValue());
                        }
                        break;
                    }
                    case "ErrorDescription":
                    {
                        obj.ErrorDescription = Reader.GetString();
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
