/*
 * Converts a StopOptimizationRequest to and from a JSON object with two Guid keys, TaskId and
 * APIKey, both always written.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_StopOptimizationRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // If Obj is not a StopOptimizationRequest, this cast throws InvalidCastException.
            CALTADEX.Optimizer.StopOptimizationRequest o = (CALTADEX.Optimizer.StopOptimizationRequest)Obj;

            Writer.OpenObject();

            Writer.WriteKey("TaskId");
            Writer.WriteGuid(o.TaskId);

            Writer.WriteKey("APIKey");
            Writer.WriteGuid(o.APIKey);

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.StopOptimizationRequest o = new CALTADEX.Optimizer.StopOptimizationRequest();
            Reader.FindObject();
            // Reading stops when GetNextKey returns null. Absent keys leave each Guid at the
            // constructor's value, and unknown keys are skipped.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "TaskId": o.TaskId = Reader.GetGuid(); break;

                    case "APIKey": o.APIKey = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
