/*
 * Converts the base optimizer message, a SolutionId long and an ExecutionTime double, to and from
 * JSON. Both are written unconditionally. The derived message serializers write the same two keys
 * after their own fields, so their JSON is this layout plus extra keys. Deserialize builds only a
 * base message, and it skips any keys that belong to a derived type.
 */
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_OptMessage : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.OptMessage obj = (CALTADEX.Optimizer.OptMessage)Obj;
            Writer.OpenObject();
            Writer.WriteKey("SolutionId");
            Writer.WriteLong(obj.SolutionId);
            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(obj.ExecutionTime);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.OptMessage obj = new CALTADEX.Optimizer.OptMessage();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "SolutionId":
                    {
                        obj.SolutionId = Reader.GetLong();
                        break;
                    }
                    case "ExecutionTime":
                    {
                        obj.ExecutionTime = Reader.GetDouble();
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
