/*
 * Converts a customer-list request to and from JSON through the writer and reader it is given.
 * Nested Filter and Sorting values go to whichever serializer the TypeResolver returns for those
 * types. Serialize writes Filter and Sorting only when they are set, then always writes Limit,
 * Offset and APIKey. Deserialize builds a fresh request and assigns each known key as it arrives,
 * in any order.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetCustomersRequest: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetCustomersRequest loc_obj = ((CALTADEX.Storage.GetCustomersRequest)(Obj));
            Writer.OpenObject();
            // The cast reaches Filter as declared on PagedRequest. A null Filter leaves the key
            // out, so reading the JSON back keeps whatever value the constructor gives.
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
            // Limit, Offset and APIKey have no null check and are always written, so a Limit of 0
            // still appears as "Limit" with value 0.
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
            CALTADEX.Storage.GetCustomersRequest loc_obj = new CALTADEX.Storage.GetCustomersRequest();
            Reader.FindObject();
            // GetNextKey returns null once the object has no more keys, which ends the loop. A key
            // that appears twice is assigned twice, so the later value wins.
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
                        // An unrecognised key has its value skipped so the reader stays at the
                        // next key instead of treating part of that value as a key.
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
