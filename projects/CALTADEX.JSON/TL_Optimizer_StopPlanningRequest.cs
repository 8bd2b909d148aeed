/*
 * Converts a stop-planning request to and from JSON. It carries a TaskId guid and the APIKey guid
 * from the base request type. Both are written every time, with TaskId first. Deserialize matches
 * them by name in any order and skips other keys.
 */
using CALTADEX.Optimizer;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_StopPlanningRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.StopPlanningRequest obj = (CALTADEX.Optimizer.StopPlanningRequest)Obj;
            Writer.OpenObject();
            Writer.WriteKey("TaskId");
            Writer.WriteGuid(obj.TaskId);
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(((CALTADEX.Optimizer.OptimizerRequest)obj).APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.StopPlanningRequest obj = new CALTADEX.Optimizer.StopPlanningRequest();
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
