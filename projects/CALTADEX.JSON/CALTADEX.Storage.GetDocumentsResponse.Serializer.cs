/*
 * Serializes a documents response: a Refs array of DocumentRef values and an optional
 * ErrorDescription. Unlike arrays whose items share one serializer, each Refs item is wrapped in
 * its own one-key object that names the id of its runtime type. This lets one array mix
 * DocumentRef subtypes, each read back by the serializer registered for its id.
 */
#pragma warning disable 162

namespace CALTADEX.JSON
{

    public class TL_Storage_GetDocumentsResponse: CALTADEX.JSON.ISerializer
    {

        public void Serialize(object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver)
        {
            CALTADEX.Storage.GetDocumentsResponse loc_obj = ((CALTADEX.Storage.GetDocumentsResponse)(Obj));
            Writer.OpenObject();
            // A null Refs omits the key, and an empty one writes an empty array, which reads back
            // with nothing added.
            if (loc_obj.Refs != null)
            {
                Writer.WriteKey("Refs");
                Writer.OpenArray();
                foreach (CALTADEX.Data.DocumentRef element in loc_obj.Refs)
                {
                    Writer.WriteArrayElement();
                    // Each element gets its own wrapper. For example, two refs of different
                    // subtypes give two objects, each with a different single key.
                    Writer.OpenObject();
                    /*type discriminator */
                    {
                        // The type and serializer are resolved again for every element, because
                        // elements may differ in runtime type.
                        System.Type concreteType = element.GetType();
                        Writer.WriteKey(TypeResolver.GetId(concreteType));
                        TypeResolver.GetSerializer(concreteType).Serialize(element, Writer, TypeResolver);
                    }
                    Writer.CloseObject();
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
            CALTADEX.Storage.GetDocumentsResponse loc_obj = new CALTADEX.Storage.GetDocumentsResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Refs":
                        {
                            Reader.FindArray();
                            if (Reader.FindFirstArrayValue())
                            {
                                do
                                {
                                    // For each item the reader enters the wrapper, reads the id
                                    // key, deserializes with the serializer for that id, then
                                    // leaves the wrapper before moving to the next array value.
                                    Reader.FindObject();
                                    string typeName = Reader.GetNextKey();
                                    // Appends to the Refs list of the newly constructed response,
                                    // so that list must already exist. A repeated "Refs" key adds
                                    // more items.
                                    loc_obj.Refs.Add(((CALTADEX.Data.DocumentRef)(TypeResolver.GetSerializer(typeName).Deserialize(Reader, TypeResolver))));
                                    Reader.SkipCurrentObject();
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
