/*
 * Converts the base optimizer request, which carries only an APIKey guid, to and from JSON. The
 * key is always written, and the derived request serializers write the same APIKey key last,
 * through a cast to this type. On reading, every key other than APIKey is skipped, so the result
 * holds only the key.
 */
using CALTADEX.Optimizer;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_OptimizerRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.OptimizerRequest obj = (CALTADEX.Optimizer.OptimizerRequest)Obj;
            Writer.OpenObject();
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(obj.APIKey);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.OptimizerRequest obj = new CALTADEX.Optimizer.OptimizerRequest();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "APIKey":
                    {
                        obj.APIKey = Reader.GetGuid();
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
