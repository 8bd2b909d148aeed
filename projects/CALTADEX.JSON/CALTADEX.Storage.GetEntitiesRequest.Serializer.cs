/*
 * Converts an entity-list request to and from JSON. It combines a polymorphic Kind with the
 * Filter, Sorting, Limit and Offset reached through PagedRequest and the APIKey reached through
 * StorageRequest. Kind goes inside a one-key wrapper named by TypeResolver.GetId of its runtime
 * type, while Filter and Sorting use the serializers registered for their declared types.
 * Serialize emits keys in a fixed order, but Deserialize dispatches on each key name, so input
 * order does not matter.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetEntitiesRequest: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetEntitiesRequest loc_obj = ((CALTADEX.Storage.GetEntitiesRequest)(Obj));
            Writer.OpenObject();
            // A null Kind leaves out the whole wrapper. A set one produces a "Kind" value that is
            // an object holding exactly one key.
            if (loc_obj.Kind != null)
            {
                Writer.WriteKey("Kind");
                Writer.OpenObject();
                /*type discriminator */
                {
                    // Taking the type from the instance lets each EntityRef subtype be written by
                    // its own serializer under its own id.
                    System.Type concreteType = loc_obj.Kind.GetType();
                    Writer.WriteKey(TypeResolver.GetId(concreteType));
                    TypeResolver.GetSerializer(concreteType).Serialize(loc_obj.Kind, Writer, TypeResolver);
                }
                Writer.CloseObject();
            }
            // The cast reaches Filter as declared on PagedRequest rather than any same-named
            // member a derived class might declare.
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
            // The paging and key fields have no null check and are always present in the output.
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
            CALTADEX.Storage.GetEntitiesRequest loc_obj = new CALTADEX.Storage.GetEntitiesRequest();
            Reader.FindObject();
            // Keys are handled independently, so a body giving Offset before Limit fills the same
            // fields as one in the written order.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Kind":
                        Reader.FindObject();
                        // The wrapper's first key is the id Serialize wrote, and it alone chooses
                        // the serializer. Its result is cast to EntityRef.
                        string typeName = Reader.GetNextKey();
                        loc_obj.Kind = ((CALTADEX.Data.EntityRef)(TypeResolver.GetSerializer(typeName).Deserialize(Reader, TypeResolver)));
                        // Leaves the wrapper so the outer loop continues with the request's next
                        // key.
                        Reader.SkipCurrentObject();
                        break;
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
                        // Skipping unknown keys lets input with extra fields still be read.
                        Reader.SkipValue();
                        break;
                }
            }
            return loc_obj;
        }

    }

}
