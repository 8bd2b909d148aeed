/*
 * Converts a NewSolution to and from a JSON object with SolutionId as a long and ExecutionTime as
 * a double, both always written.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_NewSolution : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // If Obj is of another type, this cast throws InvalidCastException before anything is
            // written.
            CALTADEX.Optimizer.NewSolution o = (CALTADEX.Optimizer.NewSolution)Obj;

            Writer.OpenObject();

            Writer.WriteKey("SolutionId");
            Writer.WriteLong(o.SolutionId);

            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(o.ExecutionTime);

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.NewSolution o = new CALTADEX.Optimizer.NewSolution();
            Reader.FindObject();
            // Each key read replaces the field, so input like {"SolutionId":1,"SolutionId":2} ends
            // with SolutionId 2; unknown keys are skipped.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "SolutionId": o.SolutionId = Reader.GetLong(); break;

                    case "ExecutionTime": o.ExecutionTime = Reader.GetDouble(); break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
