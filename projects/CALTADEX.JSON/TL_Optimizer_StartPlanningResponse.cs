/*
 * Converts a start-planning response to and from JSON: the TaskId guid, which is always written,
 * and ErrorDescription, which is written only when non-null. Deserialize pulls keys until
 * GetNextKey returns null and matches them by exact name. Any other key goes to SkipValue, which
 * moves the reader past its value before the next key is requested.
 */
using System.Text;
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_StartPlanningResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.StartPlanningResponse obj = (CALTADEX.Optimizer.StartPlanningResponse)Obj;
            Writer.OpenObject();
            Writer.WriteKey("TaskId");
            Writer.WriteGuid(obj.TaskId);
            if (obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(obj.ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.StartPlanningResponse obj = new CALTADEX.Optimizer.StartPlanningResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "TaskId":
                    {
                        // A repeated TaskId key overwrites the earlier value.
                        obj.TaskId = Reader.GetGuid();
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
