/*
 * Converts a CollapseRouteToCenter to and from a flat JSON object of five value-typed fields: Id,
 * Lat, Lon, SolutionId and ExecutionTime. None of them can be null, so Serialize writes every key
 * every time, and Deserialize accepts them in any order.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_CollapseRouteToCenter : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.CollapseRouteToCenter o = (CALTADEX.Optimizer.CollapseRouteToCenter)Obj;

            Writer.OpenObject();

            Writer.WriteKey("Id");
            Writer.WriteLong(o.Id);

            Writer.WriteKey("Lat");
            Writer.WriteDouble(o.Lat);

            Writer.WriteKey("Lon");
            Writer.WriteDouble(o.Lon);

            Writer.WriteKey("SolutionId");
            Writer.WriteLong(o.SolutionId);

            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(o.ExecutionTime);

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.CollapseRouteToCenter o = new CALTADEX.Optimizer.CollapseRouteToCenter();
            Reader.FindObject();
            // The loop ends when GetNextKey returns null. A key missing from the input leaves its
            // field at its default, and a key that appears twice keeps the last value read.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    // These key strings must match those in Serialize exactly; a key renamed on
                    // one side falls through to SkipValue and the field is silently lost.
                    case "Id": o.Id = Reader.GetLong(); break;

                    case "Lat": o.Lat = Reader.GetDouble(); break;

                    case "Lon": o.Lon = Reader.GetDouble(); break;

                    case "SolutionId": o.SolutionId = Reader.GetLong(); break;

                    case "ExecutionTime": o.ExecutionTime = Reader.GetDouble(); break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
