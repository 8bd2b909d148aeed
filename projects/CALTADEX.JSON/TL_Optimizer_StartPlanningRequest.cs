/*
 * Converts a start-planning request to and from JSON. Serialize writes the optional Statement
 * through the TSP statement serializer, then the Debug flag and the inherited APIKey, which are
 * both always present. Deserialize reads these keys in any order, hands Statement to the same
 * nested serializer and skips anything it does not know. The layout is the solve-TSP request's
 * layout plus the Debug key.
 */
using CALTADEX.Optimizer;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_StartPlanningRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.StartPlanningRequest obj = (CALTADEX.Optimizer.StartPlanningRequest)Obj;
            Writer.OpenObject();
            if (obj.Statement != null)
            {
                Writer.WriteKey("Statement");
                TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPStatement)).Serialize(obj.Statement, Writer, TypeResolver);
            }
            Writer.WriteKey("Debug");
            // Debug is written through WriteBool every time, so false appears explicitly instead
            // of being left out. A reader that never sees the key keeps the value a new request
            // starts with.
            Writer.WriteBool(obj.Debug);
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(((CALTADEX.Optimizer.OptimizerRequest)obj).APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.StartPlanningRequest obj = new CALTADEX.Optimizer.StartPlanningRequest();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Statement":
                    {
                        obj.Statement = (CALTADEX.Optimizer.TSPStatement)TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPStatement)).Deserialize(Reader, TypeResolver);
                        break;
                    }
                    case "Debug":
                    {
                        obj.Debug = Reader.GetBool();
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
