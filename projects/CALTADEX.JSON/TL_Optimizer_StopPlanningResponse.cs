/*
 * Converts a stop-planning response, whose only field is ErrorDescription, to and from JSON. When
 * ErrorDescription is null the output is an empty object. Reading such an object returns a new
 * response with the field left as it was constructed. Any other keys in the input are skipped with
 * SkipValue.
 */
using System.Text;
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_StopPlanningResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.StopPlanningResponse obj = (CALTADEX.Optimizer.StopPlanningResponse)Obj;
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
            CALTADEX.Optimizer.StopPlanningResponse obj = new CALTADEX.Optimizer.StopPlanningResponse();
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
