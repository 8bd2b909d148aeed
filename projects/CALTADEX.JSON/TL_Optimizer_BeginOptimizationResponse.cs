/*
 * Converts a BeginOptimizationResponse to and from a JSON object whose only key is
 * ErrorDescription. When ErrorDescription is null the writer emits an empty object, and reading
 * that object back leaves the field at its constructor value.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_BeginOptimizationResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.BeginOptimizationResponse o = (CALTADEX.Optimizer.BeginOptimizationResponse)Obj;

            Writer.OpenObject();

            if (o.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(o.ErrorDescription);
            }

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.BeginOptimizationResponse o = new CALTADEX.Optimizer.BeginOptimizationResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "ErrorDescription": o.ErrorDescription = Reader.GetString(); break;
                    // Any other key is skipped rather than rejected, so an object like {"x":1}
                    // still reads as a response with no error.
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
