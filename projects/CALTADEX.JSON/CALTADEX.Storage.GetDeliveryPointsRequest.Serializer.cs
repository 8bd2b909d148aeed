/*
 * Maps a delivery-points request to JSON and back using the paged-request layout: optional Filter
 * and Sorting, then Limit, Offset and APIKey. Filter and Sorting are handed to the serializers the
 * TypeResolver returns for their declared types. Reading matches keys by name, so field order in
 * the input does not matter and missing fields keep their constructed values.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetDeliveryPointsRequest: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetDeliveryPointsRequest loc_obj = ((CALTADEX.Storage.GetDeliveryPointsRequest)(Obj));
            Writer.OpenObject();
            // Filter is written only when set, so its absence in the JSON means null rather than
            // an empty filter object.
            if (((CALTADEX.Storage.PagedRequest)(loc_obj)).Filter != null)
            {
                Writer.WriteKey("Filter");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.Filter)).Serialize(((CALTADEX.Storage.PagedRequest)(loc_obj)).Filter, Writer, TypeResolver);
            }
            if (((CALTADEX.Storage.PagedRequest)(loc_obj)).Sorting != null)
            {
                Writer.WriteKey("Sorting");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.Sorting)).Serialize(((CALTADEX.Storage.PagedRequest)(loc_obj)).Sorting, Writer, TypeResolver);
            }
            // The paging integers and the GUID key are written even when left at their defaults.
            Writer.WriteKey("Limit");
            Writer.WriteInteger(((CALTADEX.Storage.PagedRequest)(loc_obj)).Limit);
            Writer.WriteKey("Offset");
            Writer.WriteInteger(((CALTADEX.Storage.PagedRequest)(loc_obj)).Offset);
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)(loc_obj)).APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetDeliveryPointsRequest loc_obj = new CALTADEX.Storage.GetDeliveryPointsRequest();
            Reader.FindObject();
            // Each pass takes one key and its value. The loop stops when GetNextKey reports no
            // more keys with null.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Filter":
                        ((CALTADEX.Storage.PagedRequest)(loc_obj)).Filter = ((CALTADEX.Data.Filter)(TypeResolver.GetSerializer(typeof(CALTADEX.Data.Filter)).Deserialize(Reader, TypeResolver)));
                        break;
                    case "Sorting":
                        ((CALTADEX.Storage.PagedRequest)(loc_obj)).Sorting = ((CALTADEX.Data.Sorting)(TypeResolver.GetSerializer(typeof(CALTADEX.Data.Sorting)).Deserialize(Reader, TypeResolver)));
                        break;
                    case "Limit":
                        ((CALTADEX.Storage.PagedRequest)(loc_obj)).Limit = Reader.GetInteger();
                        break;
                    case "Offset":
                        ((CALTADEX.Storage.PagedRequest)(loc_obj)).Offset = Reader.GetInteger();
                        break;
                    case "APIKey":
                        ((CALTADEX.Storage.StorageRequest)(loc_obj)).APIKey = Reader.GetGuid();
                        break;
                    default:
                        // Skipping the value of any other key keeps the reader aligned on key
                        // boundaries and lets extra fields pass unread.
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
