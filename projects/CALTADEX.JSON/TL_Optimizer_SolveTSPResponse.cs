/*
 * Converts a solve-TSP response to and from JSON. It has an optional Result, written and read by
 * the resolver's serializer for the TSP result type, and an optional ErrorDescription string. Each
 * is written only when it is non-null, so a response can serialise to an empty object. Deserialize
 * fills the fields by key in any order and skips the rest, and absent keys leave their fields as a
 * new response has them.
 */
using System.Text;
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_SolveTSPResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.SolveTSPResponse obj = (CALTADEX.Optimizer.SolveTSPResponse)Obj;
            Writer.OpenObject();
            if (obj.Result != null)
            {
                Writer.WriteKey("Result");
                // The serializer is chosen by the declared result type rather than the runtime
                // type, and no type-id wrapper is written, so the value is always in the TSP
                // result layout.
                TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPResult)).Serialize(obj.Result, Writer, TypeResolver);
            }
            if (obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(obj.ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.SolveTSPResponse obj = new CALTADEX.Optimizer.SolveTSPResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Result":
                    {
                        obj.Result = (CALTADEX.Optimizer.TSPResult)TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPResult)).Deserialize(Reader, TypeResolver);
                        break;
                    }
                    case "ErrorDescription":
                    {
                        obj.ErrorDescription = Reader.GetString();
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
