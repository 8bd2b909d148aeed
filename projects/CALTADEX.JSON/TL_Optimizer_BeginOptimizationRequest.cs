/*
 * Converts a BeginOptimizationRequest to and from a JSON object with the keys TaskId, Statement
 * and APIKey. Serialize always writes the two Guids and hands Statement to whatever serializer the
 * resolver returns for TSPStatement. Deserialize reads the keys in any order and passes a
 * Statement value to that same resolver.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_BeginOptimizationRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.BeginOptimizationRequest o = (CALTADEX.Optimizer.BeginOptimizationRequest)Obj;

            Writer.OpenObject();

            Writer.WriteKey("TaskId");
            Writer.WriteGuid(o.TaskId);

            // A null Statement is left out entirely, so reading the object back keeps the
            // constructor's value for it.
            if (o.Statement != null)
            {
                Writer.WriteKey("Statement");
                TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPStatement)).Serialize(o.Statement, Writer, TypeResolver);
            }

            Writer.WriteKey("APIKey");
            Writer.WriteGuid(o.APIKey);

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.BeginOptimizationRequest o = new CALTADEX.Optimizer.BeginOptimizationRequest();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "TaskId": o.TaskId = Reader.GetGuid(); break;

                    case "Statement": o.Statement = (CALTADEX.Optimizer.TSPStatement)TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPStatement)).Deserialize(Reader, TypeResolver); break;

                    case "APIKey": o.APIKey = Reader.GetGuid(); break;
                    // Unknown keys are skipped, so extra fields from another writer do not break
                    // reading.
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
