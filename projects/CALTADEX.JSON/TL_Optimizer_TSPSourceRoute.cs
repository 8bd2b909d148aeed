/*
 * Converts a TSPSourceRoute to and from a JSON object with a Guid Id and an optional array of
 * order Guids. The System import supplies the Guid type used by both loops over Orders.
 */
using System;

namespace CALTADEX.JSON
{

    public class TL_Optimizer_TSPSourceRoute : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPSourceRoute o = (CALTADEX.Optimizer.TSPSourceRoute)Obj;

            Writer.OpenObject();

            Writer.WriteKey("Id");
            Writer.WriteGuid(o.Id);

            // A null Orders list leaves the key out, while an empty one is written as [].
            if (o.Orders != null)
            {
                Writer.WriteKey("Orders");
                Writer.OpenArray();
                foreach (Guid i in o.Orders)
                {
                    Writer.WriteArrayElement();
                    Writer.WriteGuid(i);
                }
                Writer.CloseArray();
            }

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPSourceRoute o = new CALTADEX.Optimizer.TSPSourceRoute();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {

                switch (key)
                {
                    case "Id": o.Id = Reader.GetGuid(); break;

                    case "Orders":
                        Reader.FindArray();
                        // The loop runs only when the array has a first element. Each Guid is
                        // appended to the Orders list of the new object in input order, so [g1,g2]
                        // gives Orders g1 then g2.
                        if (Reader.FindFirstArrayValue())
                        {
                            do { o.Orders.Add(Reader.GetGuid()); } while (Reader.FindNextArrayValue());
                        }
                        break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
