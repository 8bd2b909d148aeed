/*
 * Moves a jam-areas response between object and JSON: a Records array of JamAreaData items and an
 * optional ErrorDescription. Items share one serializer looked up by the JamAreaData type and
 * carry no type wrapper. Reading appends each item to the Records list of a new response.
 */
namespace CALTADEX.JSON
{
    public class TL_Storage_GetJamAreasResponse: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetJamAreasResponse loc_obj = ((CALTADEX.Storage.GetJamAreasResponse)(Obj));
            Writer.OpenObject();
            // Records is written only when non-null, and an empty list still produces "Records"
            // with an empty array.
            if (loc_obj.Records != null)
            {
                Writer.WriteKey("Records");
                Writer.OpenArray();
                // Fetched once outside the loop, so 4 records mean one lookup and 4 element
                // writes.
                CALTADEX.JSON.ISerializer elementSerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetJamAreasResponse.JamAreaData));
                foreach (CALTADEX.Storage.GetJamAreasResponse.JamAreaData element in loc_obj.Records)
                {
                    Writer.WriteArrayElement();
                    elementSerializer.Serialize(element, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }
            if (((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetJamAreasResponse loc_obj = new CALTADEX.Storage.GetJamAreasResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Records":
                        {
                            Reader.FindArray();
                            // FindFirstArrayValue is false for an empty array, so nothing is
                            // looked up or added.
                            if (Reader.FindFirstArrayValue())
                            {
                                CALTADEX.JSON.ISerializer elementSerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetJamAreasResponse.JamAreaData));
                                do
                                {
                                    // Appends to the Records of the new response, which must
                                    // already hold a list. Two "Records" keys in one input
                                    // concatenate their items.
                                    loc_obj.Records.Add(((CALTADEX.Storage.GetJamAreasResponse.JamAreaData)(elementSerializer.Deserialize(Reader, TypeResolver))));
                                } while (Reader.FindNextArrayValue());
                            }
                        }
                        break;
                    case "ErrorDescription":
                        ((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription = Reader.GetString();
                        break;
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
