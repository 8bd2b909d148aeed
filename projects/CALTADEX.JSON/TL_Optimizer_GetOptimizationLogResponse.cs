/*
 * Converts an optimization log response, a list of messages of varying concrete types plus an
 * optional error, to and from JSON. Each Messages element is wrapped in an object whose single key
 * is the type id from the resolver and whose value comes from the serializer for that element's
 * own type. Deserialize reverses this: the wrapper key picks the serializer by id. Reading
 * therefore relies on the resolver mapping each id back to the type it was written from.
 */
using System;
using System.Text;
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_GetOptimizationLogResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetOptimizationLogResponse obj = (CALTADEX.Optimizer.GetOptimizationLogResponse)Obj;
            Writer.OpenObject();
            if (obj.Messages != null)
            {
                Writer.WriteKey("Messages");
                Writer.OpenArray();
                {
                    // Declared once outside the loop and reassigned for each element.
                    Type type = null;
                    foreach (CALTADEX.Optimizer.OptMessage nestedObj in obj.Messages)
                    {
                        Writer.WriteArrayElement();
                        Writer.OpenObject();
                        // The runtime type, not the declared base type, chooses both the id and
                        // the serializer, so a Complete element is written under Complete's id
                        // together with its Exception field.
                        type = nestedObj.GetType();
                        Writer.WriteKey(TypeResolver.GetId(type));
                        TypeResolver.GetSerializer(type).Serialize(nestedObj, Writer, TypeResolver);
                        Writer.CloseObject();
                    }
                }
                Writer.CloseArray();
            }
            if (obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(obj.ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetOptimizationLogResponse obj = new CALTADEX.Optimizer.GetOptimizationLogResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Messages":
                    {
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            string nestedId = null;
                            do
                            {
                                // Enters the wrapper object and reads its only key, the type id,
                                // before the nested serializer consumes the inner object.
                                // SkipCurrentObject then moves past the end of the wrapper, so
                                // FindNextArrayValue starts looking for the next element from
                                // outside it.
                                Reader.FindObject();
                                nestedId = Reader.GetNextKey();
                                obj.Messages.Add((CALTADEX.Optimizer.OptMessage)TypeResolver.GetSerializer(nestedId).Deserialize(Reader, TypeResolver));
                                Reader.SkipCurrentObject();
                            } while (Reader.FindNextArrayValue());
                        }
                        break;
                    }
                    case "ErrorDescription":
                    {
                        obj.ErrorDescription = Reader.GetString();
                        break;
                    }
                    default:
                        Reader.SkipValue();
                        break;
                }
            }
            return obj;
        }
    }
}
