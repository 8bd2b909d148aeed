/*
 * Converts a CommunicationResponse to and from a JSON object whose only member is
 * ErrorDescription. Serialize leaves the key out when the description is null, and Deserialize
 * then leaves the property as the constructor set it.
 */
using CALTADEX.Communication;

namespace CALTADEX.JSON {
    public class TL_Communication_CommunicationResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CommunicationResponse item = (CommunicationResponse)Obj;
            Writer.OpenObject();
            if(item.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(item.ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CommunicationResponse item = new CommunicationResponse();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch(key)
                {
                    case "ErrorDescription":
                        item.ErrorDescription = Reader.GetString();
                        break;
                    // Any other key has its value consumed by SkipValue, so the next GetNextKey
                    // call reads the following key.
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return item;
        }
    }
}
