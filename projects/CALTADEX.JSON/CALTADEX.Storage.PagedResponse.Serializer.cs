/*
 * Converts the bare PagedResponse to and from JSON, where ErrorDescription from
 * CommunicationResponse is the only field written or read.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_PagedResponse: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.PagedResponse loc_obj = ((CALTADEX.Storage.PagedResponse)(Obj));
            Writer.OpenObject();
            // With no error text the output is an empty object, {}.
            if (((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            // A new PagedResponse keeps ErrorDescription at its constructed value unless the key
            // is present.
            CALTADEX.Storage.PagedResponse loc_obj = new CALTADEX.Storage.PagedResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "ErrorDescription":
                        ((CALTADEX.Communication.CommunicationResponse)(loc_obj)).ErrorDescription = Reader.GetString();
                        break;
                    default:
                        // Every other key is skipped, so JSON written for a richer response, such
                        // as one with Records, still reads here and keeps only the error text.
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
