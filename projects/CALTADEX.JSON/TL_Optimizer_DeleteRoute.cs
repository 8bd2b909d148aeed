/*
 * Converts a delete-route optimizer message to and from JSON. The output holds the message's own
 * Id, followed by the SolutionId and ExecutionTime it reaches through a cast to the base message
 * type. All three are written unconditionally, so every key is present. Deserialize reads them by
 * name in any order and skips unknown keys, and the layout matches the dispose-route serializer
 * key for key.
 */
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_DeleteRoute : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.DeleteRoute obj = (CALTADEX.Optimizer.DeleteRoute)Obj;
            Writer.OpenObject();
            // Id is written before the inherited fields, but the reader matches keys by name, so
            // reading does not depend on this order.
            Writer.WriteKey("Id");
            Writer.WriteLong(obj.Id);
            Writer.WriteKey("SolutionId");
            Writer.WriteLong(((CALTADEX.Optimizer.OptMessage)obj).SolutionId);
            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage)obj).ExecutionTime);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.DeleteRoute obj = new CALTADEX.Optimizer.DeleteRoute();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Id":
                    {
                        obj.Id = Reader.GetLong();
                        break;
                    }
                    case "SolutionId":
                    {
                        ((CALTADEX.Optimizer.OptMessage)obj).SolutionId = Reader.GetLong();
                        break;
                    }
                    case "ExecutionTime":
                    {
                        ((CALTADEX.Optimizer.OptMessage)obj).ExecutionTime = Reader.GetDouble();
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
