/*
 * Converts a GetEntitiesResponse to and from a JSON object holding a Records array and an optional
 * ErrorDescription string. This class only walks the array. Each element goes to the serializer
 * that the resolver returns for EntityData, and that serializer handles the polymorphic Entity
 * inside the record. On reading, a new response is filled key by key, and keys it does not know
 * are skipped. The result therefore also depends on what the response constructor sets up.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    /// <summary>
    /// Serializer for GetEntitiesResponse; Records holds EntityData entries.
    /// </summary>
    public class TL_Storage_GetEntitiesResponse: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetEntitiesResponse loc_obj = ((CALTADEX.Storage.GetEntitiesResponse)(Obj));
            Writer.OpenObject();
            // A null Records list writes no key; an empty list writes an empty array.
            if (loc_obj.Records != null)
            {
                Writer.WriteKey("Records");
                Writer.OpenArray();
                // Elements are all EntityData, so one serializer is fetched before the loop.
                CALTADEX.JSON.ISerializer elementSerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetEntitiesResponse.EntityData));
                foreach (CALTADEX.Storage.GetEntitiesResponse.EntityData element in loc_obj.Records)
                {
                    // WriteArrayElement is called once before each element, so three records give
                    // three calls between OpenArray and CloseArray.
                    Writer.WriteArrayElement();
                    elementSerializer.Serialize(element, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            // ErrorDescription belongs to the CommunicationResponse base and, like Records, is
            // left out when null.
            if (((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetEntitiesResponse loc_obj = new CALTADEX.Storage.GetEntitiesResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Records":
                        {
                            // FindArray moves onto the Records value. The first/next pair then
                            // steps through the elements until FindNextArrayValue returns false.
                            Reader.FindArray();
                            // An empty array skips the loop entirely, because FindFirstArrayValue
                            // returns false.
                            if (Reader.FindFirstArrayValue())
                            {
                                CALTADEX.JSON.ISerializer elementSerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetEntitiesResponse.EntityData));
                                do
                                {
                                    // Records must already exist on the new response, because
                                    // entries are only appended to it.
                                    loc_obj.Records.Add(((CALTADEX.Storage.GetEntitiesResponse.EntityData)(elementSerializer.Deserialize(Reader, TypeResolver))));
                                } while (Reader.FindNextArrayValue());
                            }
                        }
                        break;
                    case "ErrorDescription":
                        ((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription = Reader.GetString();
                        break;
                    // Extra keys from a sender are passed over with SkipValue instead of stopping
                    // the read.
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
