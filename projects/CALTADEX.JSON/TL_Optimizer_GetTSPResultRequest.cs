/*
 * Converts a GetTSPResultRequest to and from a JSON object with two Guid keys, TaskId and APIKey.
 * Both are always written; reading fills whichever keys appear, in any order, and skips anything
 * else.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_GetTSPResultRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetTSPResultRequest o = (CALTADEX.Optimizer.GetTSPResultRequest)Obj;

            Writer.OpenObject();

            Writer.WriteKey("TaskId");
            Writer.WriteGuid(o.TaskId);

            Writer.WriteKey("APIKey");
            Writer.WriteGuid(o.APIKey);

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetTSPResultRequest o = new CALTADEX.Optimizer.GetTSPResultRequest();
            // FindObject positions the reader on the object before GetNextKey walks its keys until
            // it returns null.
            Reader.FindObject();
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
