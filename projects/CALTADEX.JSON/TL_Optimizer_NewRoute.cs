/*
 * Converts a NewRoute to and from a JSON object with Id, SolutionId and ExecutionTime. All three
 * are value types, so Serialize writes them unconditionally, Id and SolutionId as longs and
 * ExecutionTime as a double.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_NewRoute : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.NewRoute o = (CALTADEX.Optimizer.NewRoute)Obj;

            Writer.OpenObject();

            Writer.WriteKey("Id");
            Writer.WriteLong(o.Id);

            Writer.WriteKey("SolutionId");
            Writer.WriteLong(o.SolutionId);

            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(o.ExecutionTime);

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.NewRoute o = new CALTADEX.Optimizer.NewRoute();
            Reader.FindObject();
            // Keys may come in any order. Missing keys keep the defaults set by the parameterless
            // constructor, and unknown keys are skipped.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "Id": o.Id = Reader.GetLong(); break;

                    case "SolutionId": o.SolutionId = Reader.GetLong(); break;

                    case "ExecutionTime": o.ExecutionTime = Reader.GetDouble(); break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
