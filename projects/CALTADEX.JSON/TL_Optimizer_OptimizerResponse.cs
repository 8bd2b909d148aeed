/*
 * Converts the base optimizer response, whose only field is ErrorDescription, to and from JSON. A
 * null ErrorDescription produces an empty object. Reading an object without that key leaves the
 * field as a new response has it. The derived response serializers write the same optional
 * ErrorDescription key themselves, after their own fields.
 */
using System.Text;
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_OptimizerResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.OptimizerResponse obj = (CALTADEX.Optimizer.OptimizerResponse)Obj;
            Writer.OpenObject();
            if (obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(obj.ErrorDescription);
            }
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.OptimizerResponse obj = new CALTADEX.Optimizer.OptimizerResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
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
