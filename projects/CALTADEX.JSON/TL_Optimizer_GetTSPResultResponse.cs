/*
 * Converts a GetTSPResultResponse to and from JSON with an optional nested Result and an optional
 * ErrorDescription. Result's layout belongs to the serializer the resolver returns for TSPResult,
 * which is used for both writing and reading.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_GetTSPResultResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetTSPResultResponse o = (CALTADEX.Optimizer.GetTSPResultResponse)Obj;

            Writer.OpenObject();

            // A null Result or ErrorDescription is omitted, so an empty object means a response
            // with neither one set.
            if (o.Result != null)
            {
                Writer.WriteKey("Result");
                TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPResult)).Serialize(o.Result, Writer, TypeResolver);
            }

            if (o.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(o.ErrorDescription);
            }

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetTSPResultResponse o = new CALTADEX.Optimizer.GetTSPResultResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    // The value is cast to TSPResult; if the resolver's serializer returns another
                    // type for this key, the cast throws InvalidCastException here.
                    case "Result": o.Result = (CALTADEX.Optimizer.TSPResult)TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPResult)).Deserialize(Reader, TypeResolver); break;

                    case "ErrorDescription": o.ErrorDescription = Reader.GetString(); break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
