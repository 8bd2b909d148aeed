/*
 * Turns a customer-list response into JSON and back: a Records array of CustomerData items plus an
 * optional ErrorDescription string. Every item is written and read by one serializer fetched from
 * the TypeResolver by the CustomerData type, so items carry no type tag of their own. Deserialize
 * fills a new response, appending each array item to its Records list.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetCustomersResponse: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetCustomersResponse loc_obj = ((CALTADEX.Storage.GetCustomersResponse)(Obj));
            Writer.OpenObject();
            // A null Records omits the key entirely, while an empty list writes an empty array.
            // Both read back as the list the new object already holds, with nothing added.
            if (loc_obj.Records != null)
            {
                Writer.WriteKey("Records");
                Writer.OpenArray();
                // Looked up once before the loop and reused for all elements. For example, 3
                // records cost one lookup and 3 WriteArrayElement calls.
                CALTADEX.JSON.ISerializer elementSerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetCustomersResponse.CustomerData));
                foreach (CALTADEX.Storage.GetCustomersResponse.CustomerData element in loc_obj.Records)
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
            CALTADEX.Storage.GetCustomersResponse loc_obj = new CALTADEX.Storage.GetCustomersResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Records":
                        {
                            Reader.FindArray();
                            // FindFirstArrayValue is false for an empty array, so no serializer is
                            // fetched and the do-while never runs.
                            if (Reader.FindFirstArrayValue())
                            {
                                CALTADEX.JSON.ISerializer elementSerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetCustomersResponse.CustomerData));
                                do
                                {
                                    // Items are added to the Records list of the freshly
                                    // constructed response, so that list must already exist. A
                                    // second "Records" key appends again, so two arrays of 2 items
                                    // give 4.
                                    loc_obj.Records.Add(((CALTADEX.Storage.GetCustomersResponse.CustomerData)(elementSerializer.Deserialize(Reader, TypeResolver))));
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
