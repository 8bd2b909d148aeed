/*
 * Converts a request for an optimization task's log to and from JSON. The writer emits TaskId as a
 * guid, Position as a long and the inherited APIKey as a guid, and none of them is null-checked,
 * so all three are always present. The reader accepts the keys in any order and skips other keys.
 * Any field whose key does not appear keeps the value a new request object starts with.
 */
using CALTADEX.Optimizer;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_GetOptimizationLogRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetOptimizationLogRequest obj = (CALTADEX.Optimizer.GetOptimizationLogRequest)Obj;
            Writer.OpenObject();
            Writer.WriteKey("TaskId");
            Writer.WriteGuid(obj.TaskId);
            // Position travels as a 64-bit integer in both directions, through WriteLong and
            // GetLong.
            Writer.WriteKey("Position");
            Writer.WriteLong(obj.Position);
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(((CALTADEX.Optimizer.OptimizerRequest)obj).APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetOptimizationLogRequest obj = new CALTADEX.Optimizer.GetOptimizationLogRequest();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "TaskId":
                    {
                        obj.TaskId = Reader.GetGuid();
                        break;
                    }
                    case "Position":
                    {
                        obj.Position = Reader.GetLong();
                        break;
                    }
                    case "APIKey":
                    {
                        ((CALTADEX.Optimizer.OptimizerRequest)obj).APIKey = Reader.GetGuid();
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
