/*
 * Converts a SolveTSP to and from a flat JSON object of Id, Departure, TotalDistance, SolutionId
 * and ExecutionTime. Every field is a value type, so all five keys are always written. Deserialize
 * reads them in any order and skips unknown ones.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_SolveTSP : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.SolveTSP o = (CALTADEX.Optimizer.SolveTSP)Obj;

            Writer.OpenObject();

            Writer.WriteKey("Id");
            Writer.WriteLong(o.Id);

            Writer.WriteKey("Departure");
            // Departure goes out through WriteDateTime and comes back through GetDateTime, so its
            // text format is whatever that pair defines.
            Writer.WriteDateTime(o.Departure);

            Writer.WriteKey("TotalDistance");
            Writer.WriteDouble(o.TotalDistance);

            Writer.WriteKey("SolutionId");
            Writer.WriteLong(o.SolutionId);

            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(o.ExecutionTime);

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.SolveTSP o = new CALTADEX.Optimizer.SolveTSP();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    // A field whose key is absent stays at the default from the parameterless
                    // constructor.
                    case "Id": o.Id = Reader.GetLong(); break;

                    case "Departure": o.Departure = Reader.GetDateTime(); break;

                    case "TotalDistance": o.TotalDistance = Reader.GetDouble(); break;

                    case "SolutionId": o.SolutionId = Reader.GetLong(); break;

                    case "ExecutionTime": o.ExecutionTime = Reader.GetDouble(); break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
