/*
 * Converts a GetRouteResponse to and from JSON with an optional nested Route object and an
 * optional ErrorDescription string. In both directions Route goes to the serializer the resolver
 * returns for TSPRoute, so its layout is defined there.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_GetRouteResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.GetRouteResponse o = (CALTADEX.Optimizer.GetRouteResponse)Obj;

            Writer.OpenObject();

            // Null reference fields are omitted rather than written as null, so a response can
            // carry a route, an error, both or neither.
            if (o.Route != null)
            {
                Writer.WriteKey("Route");
                TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPRoute)).Serialize(o.Route, Writer, TypeResolver);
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
            CALTADEX.Optimizer.GetRouteResponse o = new CALTADEX.Optimizer.GetRouteResponse();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    // The resolver is asked for the TSPRoute serializer each time this key is met;
                    // nothing is cached in this class.
                    case "Route": o.Route = (CALTADEX.Optimizer.TSPRoute)TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPRoute)).Deserialize(Reader, TypeResolver); break;

                    case "ErrorDescription": o.ErrorDescription = Reader.GetString(); break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
