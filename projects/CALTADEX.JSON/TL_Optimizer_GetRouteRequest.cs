/*
 * Converts a GetRouteRequest to and from a JSON object holding TaskId, Route and APIKey. All three
 * are value types, so Serialize always writes them, Route as an integer and the other two as
 * Guids.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_GetRouteRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetRouteRequest o = (CALTADEX.Optimizer.GetRouteRequest)Obj;

            Writer.OpenObject();

            Writer.WriteKey("TaskId");
            Writer.WriteGuid(o.TaskId);

            Writer.WriteKey("Route");
            Writer.WriteInteger(o.Route);

            Writer.WriteKey("APIKey");
            Writer.WriteGuid(o.APIKey);

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetRouteRequest o = new CALTADEX.Optimizer.GetRouteRequest();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "TaskId": o.TaskId = Reader.GetGuid(); break;

                    // Route is read with GetInteger to match WriteInteger in Serialize, so the two
                    // must change together.
                    case "Route": o.Route = Reader.GetInteger(); break;

                    case "APIKey": o.APIKey = Reader.GetGuid(); break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
