/*
 * Converts a documents request to and from JSON: a polymorphic Kind, a PeriodFrom/PeriodTo range
 * and the APIKey. Kind is wrapped in a one-key object whose key is the id TypeResolver.GetId gives
 * for its runtime type. Deserialize reads that key back and asks TypeResolver.GetSerializer for
 * the serializer registered under it, so the writing and reading sides must share the same id
 * mapping.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetDocumentsRequest: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetDocumentsRequest loc_obj = ((CALTADEX.Storage.GetDocumentsRequest)(Obj));
            Writer.OpenObject();
            // A null Kind skips the whole wrapper, so the property stays as constructed on the
            // reading side.
            if (loc_obj.Kind != null)
            {
                Writer.WriteKey("Kind");
                Writer.OpenObject();
                /*type discriminator */
                {
                    // The runtime type, not the declared DocumentRef, picks both the id and the
                    // serializer, so a subtype is written by its own serializer.
                    System.Type concreteType = loc_obj.Kind.GetType();
                    Writer.WriteKey(TypeResolver.GetId(concreteType));
                    TypeResolver.GetSerializer(concreteType).Serialize(loc_obj.Kind, Writer, TypeResolver);
                }
                Writer.CloseObject();
            }
            // Both period bounds and the key are always written, even when left at their default
            // values.
            Writer.WriteKey("PeriodFrom");
            Writer.WriteDateTime(loc_obj.PeriodFrom);
            Writer.WriteKey("PeriodTo");
            Writer.WriteDateTime(loc_obj.PeriodTo);
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)(loc_obj)).APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetDocumentsRequest loc_obj = new CALTADEX.Storage.GetDocumentsRequest();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Kind":
                        // The reader enters the wrapper, and its first key is the type id written
                        // by Serialize.
                        Reader.FindObject();
                        string typeName = Reader.GetNextKey();
                        loc_obj.Kind = ((CALTADEX.Data.DocumentRef)(TypeResolver.GetSerializer(typeName).Deserialize(Reader, TypeResolver)));
                        // After the inner value is read, the reader leaves the wrapper so the loop
                        // resumes at the key that follows Kind.
                        Reader.SkipCurrentObject();
                        break;
                    case "PeriodFrom":
                        loc_obj.PeriodFrom = Reader.GetDateTime();
                        break;
                    case "PeriodTo":
                        loc_obj.PeriodTo = Reader.GetDateTime();
                        break;
                    case "APIKey":
                        ((CALTADEX.Storage.StorageRequest)(loc_obj)).APIKey = Reader.GetGuid();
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
