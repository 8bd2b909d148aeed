/*
 * Writes and reads one entity record: an Entity reference stored inside a type-id wrapper, plus an
 * optional Name. The wrapper lets Deserialize choose, from the id alone, which serializer rebuilds
 * the concrete EntityRef subtype.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetEntitiesResponse__EntityData: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetEntitiesResponse.EntityData loc_obj = ((CALTADEX.Storage.GetEntitiesResponse.EntityData)(Obj));
            Writer.OpenObject();
            if (loc_obj.Entity != null)
            {
                Writer.WriteKey("Entity");
                Writer.OpenObject();
                /*type discriminator */
                {
                    // The id and serializer come from the entity's runtime type, so the reading
                    // TypeResolver must map the same id back to a serializer.
                    System.Type concreteType = loc_obj.Entity.GetType();
                    Writer.WriteKey(TypeResolver.GetId(concreteType));
                    TypeResolver.GetSerializer(concreteType).Serialize(loc_obj.Entity, Writer, TypeResolver);
                }
                Writer.CloseObject();
            }
            // A null Name is left out rather than written as a JSON null.
            if (loc_obj.Name != null)
            {
                Writer.WriteKey("Name");
                Writer.WriteString(loc_obj.Name);
            }
            Writer.CloseObject();
        }

        public object Deserialize(CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetEntitiesResponse.EntityData loc_obj = new CALTADEX.Storage.GetEntitiesResponse.EntityData();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Entity":
                        Reader.FindObject();
                        // Reads the wrapper's single key as the id before any nested value is
                        // consumed.
                        string typeName = Reader.GetNextKey();
                        loc_obj.Entity = ((CALTADEX.Data.EntityRef)(TypeResolver.GetSerializer(typeName).Deserialize(Reader, TypeResolver)));
                        // Steps out of the wrapper so the next GetNextKey returns this record's
                        // own keys again.
                        Reader.SkipCurrentObject();
                        break;
                    case "Name":
                        loc_obj.Name = Reader.GetString();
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
