/*
 * Carries a delivery-points response to and from JSON: a Records array of DeliveryPointData items
 * and an optional ErrorDescription. One serializer, chosen by the DeliveryPointData type, handles
 * every item in both directions. Deserialize appends items to the Records list of the new
 * response.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetDeliveryPointsResponse: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetDeliveryPointsResponse loc_obj = ((CALTADEX.Storage.GetDeliveryPointsResponse)(Obj));
            Writer.OpenObject();
            // A null Records writes no key, and an empty list writes an empty array. Either way
            // Deserialize adds nothing, so the two cases cannot be told apart after a round trip.
            if (loc_obj.Records != null)
            {
                Writer.WriteKey("Records");
                Writer.OpenArray();
                // The element serializer is fetched once and reused, so a list of 5 items makes
                // one lookup and 5 Serialize calls.
                CALTADEX.JSON.ISerializer elementSerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetDeliveryPointsResponse.DeliveryPointData));
                foreach (CALTADEX.Storage.GetDeliveryPointsResponse.DeliveryPointData element in loc_obj.Records)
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
            CALTADEX.Storage.GetDeliveryPointsResponse loc_obj = new CALTADEX.Storage.GetDeliveryPointsResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Records":
                        {
                            Reader.FindArray();
                            // An empty array makes FindFirstArrayValue false, and the Records list
                            // is left untouched.
                            if (Reader.FindFirstArrayValue())
                            {
                                CALTADEX.JSON.ISerializer elementSerializer = TypeResolver.GetSerializer(typeof(CALTADEX.Storage.GetDeliveryPointsResponse.DeliveryPointData));
                                do
                                {
                                    // Each item is appended to the Records of the newly
                                    // constructed response, so that list must exist after
                                    // construction. Repeated "Records" keys keep appending.
                                    loc_obj.Records.Add(((CALTADEX.Storage.GetDeliveryPointsResponse.DeliveryPointData)(elementSerializer.Deserialize(Reader, TypeResolver))));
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
