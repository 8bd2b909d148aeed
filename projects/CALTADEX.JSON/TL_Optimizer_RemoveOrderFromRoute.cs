/*
 * Converts a remove-orders-from-route optimizer message to and from JSON. Serialize writes Route,
 * then the Orders ids as an array of longs when the list is not null, then the SolutionId and
 * ExecutionTime reached through the base message type. Deserialize reads the same keys in any
 * order and skips others. An empty Orders list is written as an empty array, while a null list is
 * left out entirely. Both read back as whatever list a new message starts with.
 */
using System;
using CALTADEX.Optimizer;
using CALTADEX.Communication;

namespace CALTADEX.JSON
{
    public class TL_Optimizer_RemoveOrderFromRoute : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.RemoveOrderFromRoute obj = (CALTADEX.Optimizer.RemoveOrderFromRoute)Obj;
            Writer.OpenObject();
            Writer.WriteKey("Route");
            // Route is a single long written without a check, so unlike Orders it is always
            // present.
            Writer.WriteLong(obj.Route);
            if (obj.Orders != null)
            {
                Writer.WriteKey("Orders");
                Writer.OpenArray();
                {
                    // Each order id is written as a plain long element, and no nested serializer
                    // is involved.
                    foreach (System.Int64 nestedObj in obj.Orders)
                    {
                        Writer.WriteArrayElement();
                        Writer.WriteLong(nestedObj);
                    }
                }
                Writer.CloseArray();
            }
            Writer.WriteKey("SolutionId");
            Writer.WriteLong(((CALTADEX.Optimizer.OptMessage)obj).SolutionId);
            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage)obj).ExecutionTime);
            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.RemoveOrderFromRoute obj = new CALTADEX.Optimizer.RemoveOrderFromRoute();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                switch (key)
                {
                    case "Route":
                    {
                        obj.Route = Reader.GetLong();
                        break;
                    }
                    case "Orders":
                    {
                        Reader.FindArray();
                        // For an input Orders array holding 3 then 5, the loop calls GetLong twice
                        // and appends 3 and then 5, keeping array order. An empty array skips the
                        // loop, and a second Orders key appends its elements after the first
                        // array's.
                        if (Reader.FindFirstArrayValue())
                        {
                            do
                            {
                                obj.Orders.Add(Reader.GetLong());
                            } while (Reader.FindNextArrayValue());
                        }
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
