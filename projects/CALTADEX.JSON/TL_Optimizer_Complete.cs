/*
 * Converts an optimizer Complete message to and from JSON. Serialize writes the optional Exception
 * text first, then the SolutionId and ExecutionTime fields it reaches through a cast to the base
 * message type. The Complete layout is therefore the base message's keys plus one more.
 * Deserialize fills the three fields by key name in whatever order they arrive and skips anything
 * else.
 */
using System;
using System.Text;
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_Complete : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.Complete obj = (CALTADEX.Optimizer.Complete)Obj;
            Writer.OpenObject();
            if (obj.Exception != null)
            {
                Writer.WriteKey("Exception");
                Writer.WriteString(obj.Exception);
            }
            // SolutionId and ExecutionTime are written without a null check, so they appear in
            // every output, including when Exception is null.
            Writer.WriteKey("SolutionId");
            Writer.WriteLong(((CALTADEX.Optimizer.OptMessage)obj).SolutionId);
            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage)obj).ExecutionTime);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.Complete obj = new CALTADEX.Optimizer.Complete();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Exception":
                    {
                        // Exception travels as a plain string in both directions, through
                        // WriteString and GetString, not as an exception object.
                        obj.Exception = Reader.GetString();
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
