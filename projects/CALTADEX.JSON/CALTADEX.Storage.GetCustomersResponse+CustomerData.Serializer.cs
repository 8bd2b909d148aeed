/*
 * Converts one customer record to and from a JSON object with at most two keys, Customer and Name.
 * Serialize writes only the members that are not null. Deserialize starts from a new record and
 * sets only the fields whose keys it meets.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    /// <summary>
    /// Serializer for one CustomerData record: a CustomerRef plus Name.
    /// </summary>
    public class TL_Storage_GetCustomersResponse__CustomerData: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetCustomersResponse.CustomerData loc_obj = ((CALTADEX.Storage.GetCustomersResponse.CustomerData)(Obj));
            Writer.OpenObject();
            // A null Customer writes no key, so reading the output gives back whatever the
            // constructor sets, not necessarily null.
            if (loc_obj.Customer != null)
            {
                Writer.WriteKey("Customer");
                // CustomerRef is written with the serializer for its declared type and no type
                // identifier.
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.CustomerRef)).Serialize(loc_obj.Customer, Writer, TypeResolver);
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
            CALTADEX.Storage.GetCustomersResponse.CustomerData loc_obj = new CALTADEX.Storage.GetCustomersResponse.CustomerData();
            Reader.FindObject();
            // Missing keys leave the fields as the constructor set them; unknown keys are skipped.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Customer":
                        // The nested serializer has to read the whole Customer value, so that the
                        // next GetNextKey call starts at the following key.
                        loc_obj.Customer = ((CALTADEX.Data.CustomerRef)(TypeResolver.GetSerializer(typeof(CALTADEX.Data.CustomerRef)).Deserialize(Reader, TypeResolver)));
                        break;
                    case "Name":
                        loc_obj.Name = Reader.GetString();
                        break;
                    default:
                        // SkipValue has to pass over the whole unknown value, nested content
                        // included, or the key loop loses its place.
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
