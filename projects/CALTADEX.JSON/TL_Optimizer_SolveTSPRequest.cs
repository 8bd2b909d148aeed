/*
 * Converts a solve-TSP request to and from JSON using the same layout as the begin-solve request.
 * That layout is an optional Statement, handled by the resolver's TSP statement serializer, and an
 * APIKey guid from the base request type that is always written. Deserialize dispatches by key
 * name and skips unknown keys, so unrecognised fields in the input do not stop the read.
 */
using CALTADEX.Optimizer;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_SolveTSPRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.SolveTSPRequest obj = (CALTADEX.Optimizer.SolveTSPRequest)Obj;
            Writer.OpenObject();
            if (obj.Statement != null)
            {
                Writer.WriteKey("Statement");
                TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPStatement)).Serialize(obj.Statement, Writer, TypeResolver);
            }
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(((CALTADEX.Optimizer.OptimizerRequest)obj).APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.SolveTSPRequest obj = new CALTADEX.Optimizer.SolveTSPRequest();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Statement":
                    {
                        // The nested serializer is fetched each time this key appears, and it
                        // reads the whole Statement object from the reader's current position.
                        obj.Statement = (CALTADEX.Optimizer.TSPStatement)TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPStatement)).Deserialize(Reader, TypeResolver);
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
