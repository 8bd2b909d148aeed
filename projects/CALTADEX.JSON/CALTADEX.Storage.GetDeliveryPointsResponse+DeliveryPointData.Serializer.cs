/*
 * Writes and reads one delivery-point record as a JSON object with an optional DeliveryPoint
 * reference and an optional Name. The reference goes through the serializer the TypeResolver
 * returns for DeliveryPointRef, and null members are left out rather than written as JSON null.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetDeliveryPointsResponse__DeliveryPointData: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetDeliveryPointsResponse.DeliveryPointData loc_obj = ((CALTADEX.Storage.GetDeliveryPointsResponse.DeliveryPointData)(Obj));
            Writer.OpenObject();
            // Omitting a null DeliveryPoint means Deserialize never sees the key and leaves the
            // property as constructed.
            if (loc_obj.DeliveryPoint != null)
            {
                Writer.WriteKey("DeliveryPoint");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryPointRef)).Serialize(loc_obj.DeliveryPoint, Writer, TypeResolver);
            }
            if (loc_obj.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(loc_obj.Name);
            }
            Writer.CloseObject();
        }

        public object Deserialize(CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetDeliveryPointsResponse.DeliveryPointData loc_obj = new CALTADEX.Storage.GetDeliveryPointsResponse.DeliveryPointData();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "DeliveryPoint":
                        // The reference is rebuilt by the DeliveryPointRef serializer, which is
                        // looked up by its declared type each time the key occurs.
                        loc_obj.DeliveryPoint = ((CALTADEX.Data.DeliveryPointRef)(TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryPointRef)).Deserialize(Reader, TypeResolver)));
                        break;
                    case "Name":
                        loc_obj.Name = Reader.GetString();
                        break;
                    default:
                        // Unknown keys are skipped, so only DeliveryPoint and Name are ever
                        // assigned.
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
