/*
 * Converts a begin-solve TSP response, made of a task id and an optional error text, to and from
 * JSON. TaskId is written as a guid every time, while ErrorDescription appears only when it is
 * non-null. Deserialize loops over keys until GetNextKey returns null, assigns the known keys and
 * skips the others. An absent key therefore leaves its field as the constructor set it, and a
 * repeated key keeps the last value read.
 */
using System.Text;
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_BeginSolveTSPResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.BeginSolveTSPResponse obj = (CALTADEX.Optimizer.BeginSolveTSPResponse)Obj;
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
            CALTADEX.Optimizer.BeginSolveTSPResponse obj = new CALTADEX.Optimizer.BeginSolveTSPResponse();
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
