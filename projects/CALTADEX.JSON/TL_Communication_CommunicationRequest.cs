/*
 * Converts a CommunicationRequest to and from JSON as an empty object: Serialize writes no
 * members, and Deserialize reads past every key it finds and returns a newly constructed request.
 */
using CALTADEX.Communication;

namespace CALTADEX.JSON {
    public class TL_Communication_CommunicationRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast throws InvalidCastException if Obj is not a CommunicationRequest.
            CommunicationRequest item = (CommunicationRequest)Obj;
            Writer.OpenObject();
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CommunicationRequest item = new CommunicationRequest();
            Reader.FindObject();
            for(string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                Reader.SkipValue();
            return item;
        }
    }
}
