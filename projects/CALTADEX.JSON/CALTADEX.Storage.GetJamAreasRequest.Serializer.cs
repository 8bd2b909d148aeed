/*
 * Converts a jam-areas request to and from JSON with the same field layout as the other paged
 * requests: optional Filter and Sorting, then Limit, Offset and APIKey. Nested Filter and Sorting
 * values are handed to the serializers TypeResolver returns for those types. Deserialize fills a
 * new request by matching each key name.
 */
namespace CALTADEX.JSON
{
    public class TL_Storage_GetJamAreasRequest: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetJamAreasRequest loc_obj = ((CALTADEX.Storage.GetJamAreasRequest)(Obj));
            Writer.OpenObject();
            // Filter and Sorting are each checked for null on their own, so a request may carry
            // one without the other.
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
            Writer.WriteKey("Limit");
            Writer.WriteInteger(((CALTADEX.Storage.PagedRequest)(loc_obj)).Limit);
            Writer.WriteKey("Offset");
            // Offset is written as an integer even when it is 0, so the receiver always sees an
            // explicit value.
            Writer.WriteInteger(((CALTADEX.Storage.PagedRequest)(loc_obj)).Offset);
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)(loc_obj)).APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetJamAreasRequest loc_obj = new CALTADEX.Storage.GetJamAreasRequest();
            Reader.FindObject();
            // A key missing from the input leaves that property at the value the constructor sets.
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
                        // The value of any other key is skipped so reading continues with the next
                        // key.
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
