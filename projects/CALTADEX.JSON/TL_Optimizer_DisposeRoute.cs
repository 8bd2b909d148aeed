/*
 * Converts a dispose-route optimizer message to and from JSON. Three fields are written every
 * time: the message's own Id, then SolutionId and ExecutionTime, reached through a cast to the
 * base message type. Deserialize positions the reader on the object and pulls keys until
 * GetNextKey returns null, sending each known key to the matching reader call. SkipValue consumes
 * the value of any other key, so the reader is left on the next key.
 */
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_DisposeRoute : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.DisposeRoute obj = (CALTADEX.Optimizer.DisposeRoute)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Id");
            Writer.WriteLong(obj.Id);
            Writer.WriteKey("SolutionId");
            Writer.WriteLong(((CALTADEX.Optimizer.OptMessage)obj).SolutionId);
            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage)obj).ExecutionTime);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.DisposeRoute obj = new CALTADEX.Optimizer.DisposeRoute();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Id":
                    {
                        // A second Id key in the input overwrites the first, so the last one read
                        // wins.
                        obj.Id = Reader.GetLong();
                        break;
                    }
                    case "SolutionId":
                    {
                        ((CALTADEX.Optimizer.OptMessage)obj).SolutionId = Reader.GetLong();
                        break;
                    }
                    case "ExecutionTime":
                    {
                        ((CALTADEX.Optimizer.OptMessage)obj).ExecutionTime = Reader.GetDouble();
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
