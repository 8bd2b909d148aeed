/*
 * Converts a TSPStatement to and from JSON: a PlanningDate plus arrays of TSPVehicle, TSPOrder and
 * TSPSourceRoute objects. Each element goes to the serializer the resolver returns for its type,
 * so the element layout lives in those classes. Serialize writes each non-null array in that
 * order. Deserialize accepts the keys in any order and skips unknown ones.
 */
namespace CALTADEX.JSON
{
    public class TL_Optimizer_TSPStatement : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPStatement o = (CALTADEX.Optimizer.TSPStatement)Obj;

            Writer.OpenObject();

            Writer.WriteKey("PlanningDate");
            Writer.WriteDateTime(o.PlanningDate);

            // One local holds the element serializer for whichever array is being written; it is
            // fetched once per array, not once per element.
            ISerializer s;

            if (o.Vehicles != null)
            {
                Writer.WriteKey("Vehicles");
                Writer.OpenArray();
                s = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPVehicle));
                // Elements are written in list order, each preceded by WriteArrayElement, so a
                // list of two vehicles gives a two-element array.
                foreach (CALTADEX.Optimizer.TSPVehicle i in o.Vehicles)
                {
                    Writer.WriteArrayElement();
                    s.Serialize(i, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }

            if (o.Orders != null)
            {
                Writer.WriteKey("Orders");
                Writer.OpenArray();
                s = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPOrder));
                foreach (CALTADEX.Optimizer.TSPOrder i in o.Orders)
                {
                    Writer.WriteArrayElement();
                    s.Serialize(i, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }

            if (o.Routes != null)
            {
                Writer.WriteKey("Routes");
                Writer.OpenArray();
                s = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPSourceRoute));
                foreach (CALTADEX.Optimizer.TSPSourceRoute i in o.Routes)
                {
                    Writer.WriteArrayElement();
                    s.Serialize(i, Writer, TypeResolver);
                }
                Writer.CloseArray();
            }

            Writer.CloseObject();
        }

        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.TSPStatement o = new CALTADEX.Optimizer.TSPStatement();
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
            {
                // Each array case does its own resolver lookup, and only after FindFirstArrayValue
                // finds an element, so an empty array never asks the resolver.
                ISerializer s;
                switch (key)
                {
                    case "PlanningDate": o.PlanningDate = Reader.GetDateTime(); break;

                    case "Vehicles":
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            s = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPVehicle));
                            // Each deserialized element is cast to TSPVehicle and appended to the
                            // Vehicles list of the new statement. A repeated Vehicles key adds to
                            // the earlier vehicles instead of replacing them.
                            do { o.Vehicles.Add((CALTADEX.Optimizer.TSPVehicle)s.Deserialize(Reader, TypeResolver)); } while (Reader.FindNextArrayValue());
                        }
                        break;

                    case "Orders":
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            s = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPOrder));
                            do { o.Orders.Add((CALTADEX.Optimizer.TSPOrder)s.Deserialize(Reader, TypeResolver)); } while (Reader.FindNextArrayValue());
                        }
                        break;

                    case "Routes":
                        Reader.FindArray();
                        if (Reader.FindFirstArrayValue())
                        {
                            s = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPSourceRoute));
                            // Source routes follow the same pattern, so their order in the JSON
                            // array becomes their order in Routes.
                            do { o.Routes.Add((CALTADEX.Optimizer.TSPSourceRoute)s.Deserialize(Reader, TypeResolver)); } while (Reader.FindNextArrayValue());
                        }
                        break;
                    default: Reader.SkipValue(); break;
                }
            }
            return o;
        }
    }
}
