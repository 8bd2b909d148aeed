/*
 * Maps a begin-solve TSP request to JSON and back. Serialize writes the Statement through the
 * resolver's TSP statement serializer, but only when it is set. It then writes the APIKey guid
 * that the request inherits from the optimizer request base type, with no null check. Deserialize
 * takes the keys in any order, reads Statement by handing the reader, at its current position, to
 * the same nested serializer, and skips unrecognised keys with SkipValue.
 */
using CALTADEX.Optimizer;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_BeginSolveTSPRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.BeginSolveTSPRequest obj = (CALTADEX.Optimizer.BeginSolveTSPRequest)Obj;
            Writer.OpenObject();
            if (obj.Statement != null)
            {
                Writer.WriteKey("Statement");
                TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPStatement)).Serialize(obj.Statement, Writer, TypeResolver);
            }
            // APIKey is written unconditionally, so only Statement can be left out of the output.
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(((CALTADEX.Optimizer.OptimizerRequest)obj).APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.BeginSolveTSPRequest obj = new CALTADEX.Optimizer.BeginSolveTSPRequest();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Statement":
                    {
                        // This case runs only when the input holds a Statement key, and a null
                        // Statement on the writing side leaves that key out.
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
