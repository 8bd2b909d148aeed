/*
 * Converts the optimizer's three result types (Info, FixRoute and DisableRoute) to and from JSON
 * objects through the ISerializer contract. Each Serialize casts the untyped object, opens an
 * object, writes a key followed by a typed value for each field, then closes the object. Each
 * Deserialize builds a new instance, calls FindObject, and pulls keys until GetNextKey returns
 * null, dispatching on the key name. Fields of reference type are left out when null, while
 * numbers, times and ids are written on every call. All three objects end with SolutionId and
 * ExecutionTime.
 */
using System.Text;

namespace CALTADEX.JSON
{
    /// <summary>
    /// Serializes CALTADEX.Optimizer.Info, a per-order optimizer result, as a flat JSON object.
    /// Keys are written in a fixed order, but the reader matches them by name, so order on input
    /// does not matter.
    /// </summary>
    public class TL_Optimizer_Info : ISerializer
    {
        /// <summary>
        /// Obj must be a CALTADEX.Optimizer.Info; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.Info _Obj = (CALTADEX.Optimizer.Info)Obj;
            
            Writer.OpenObject();
            
            Writer.WriteKey("Order");
            Writer.WriteLong(_Obj.Order);
            
            Writer.WriteKey("Route");
            Writer.WriteLong(_Obj.Route);
            
            // Text is the only field of Info that may be left out: when it is null no key is
            // written, and on reading, the absent key leaves Text at whatever a new Info holds
            // after construction.
            if (_Obj.Text != null)
            {
                Writer.WriteKey("Text");
                Writer.WriteString(_Obj.Text);
            }
            
            Writer.WriteKey("SolutionId");
            Writer.WriteLong(_Obj.SolutionId);
            
            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(_Obj.ExecutionTime);
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            // A new Info is built first, so any field whose key is missing from the input keeps
            // its constructed value and the read does not fail.
            CALTADEX.Optimizer.Info obj = new CALTADEX.Optimizer.Info();
            
            Reader.FindObject();
            // Each pass reads one key, and the matching case must consume exactly that key's value
            // with one typed getter before the next key is requested; the loop ends when
            // GetNextKey returns null.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Order":
                        obj.Order = Reader.GetLong();
                        break;
                        
                    case "Route":
                        obj.Route = Reader.GetLong();
                        break;
                        
                    case "Text":
                        // If a key appears twice, the later value overwrites the earlier one:
                        // "Order" 5 followed by "Order" 9 yields Order 9.
                        obj.Text = Reader.GetString();
                        break;
                        
                    case "SolutionId":
                        obj.SolutionId = Reader.GetLong();
                        break;
                        
                    case "ExecutionTime":
                        obj.ExecutionTime = Reader.GetDouble();
                        break;
                        
                    default:
                        // Unknown keys go to SkipValue so the reader moves past their value before
                        // the next key is requested; such keys never reach a field.
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Serializes CALTADEX.Optimizer.FixRoute: one route pinned to a vehicle and start time, with
    /// an ordered list of order ids.
    /// </summary>
    public class TL_Optimizer_FixRoute : ISerializer
    {
        /// <summary>
        /// Writes Id, StartTime and VehicleId, then the Orders array when present, then SolutionId
        /// and ExecutionTime. Obj must be a CALTADEX.Optimizer.FixRoute, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.FixRoute _Obj = (CALTADEX.Optimizer.FixRoute)Obj;
            
            Writer.OpenObject();
            
            Writer.WriteKey("Id");
            Writer.WriteLong(_Obj.Id);
            
            Writer.WriteKey("StartTime");
            Writer.WriteDateTime(_Obj.StartTime);
            
            Writer.WriteKey("VehicleId");
            Writer.WriteGuid(_Obj.VehicleId);
            
            // A null Orders list drops the key altogether, while an empty list writes an empty
            // array; both read back to the same state, because an empty array adds nothing to the
            // list the new object holds.
            if (_Obj.Orders != null)
            {
                Writer.WriteKey("Orders");
                Writer.OpenArray();
                // Each element gets a WriteArrayElement call before its value, so orders 4 and 7
                // are written as two element/value pairs in list order, and that order is kept on
                // reading.
                foreach (long __Val in _Obj.Orders)
                {
                    Writer.WriteArrayElement();
                    Writer.WriteLong(__Val);
                }
                Writer.CloseArray();
            }
            
            Writer.WriteKey("SolutionId");
            Writer.WriteLong(_Obj.SolutionId);
            
            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(_Obj.ExecutionTime);
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.FixRoute obj = new CALTADEX.Optimizer.FixRoute();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Id":
                        obj.Id = Reader.GetLong();
                        break;
                        
                    case "StartTime":
                        obj.StartTime = Reader.GetDateTime();
                        break;
                        
                    case "VehicleId":
                        obj.VehicleId = Reader.GetGuid();
                        break;
                        
                    case "Orders":
                    {
                        // Elements are appended to the Orders list of the new object, so its
                        // constructor must leave Orders non-null. A second "Orders" key appends to
                        // the same list: [1,2] followed by [3] gives 1, 2, 3.
                        Reader.FindArray();
                        // The do/while reads the first element only after FindFirstArrayValue
                        // reports one, so an empty array adds nothing and leaves Orders as
                        // constructed.
                        if (Reader.FindFirstArrayValue())
                            do { obj.Orders.Add(Reader.GetLong()); }
                            while (Reader.FindNextArrayValue());
                        break;
                    }
                    case "SolutionId":
                        obj.SolutionId = Reader.GetLong();
                        break;
                        
                    case "ExecutionTime":
                        obj.ExecutionTime = Reader.GetDouble();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Serializes CALTADEX.Optimizer.DisableRoute, which carries only the route Id and the solution
    /// stamp.
    /// </summary>
    public class TL_Optimizer_DisableRoute : ISerializer
    {
        /// <summary>
        /// All three fields are value types, so every call writes all three keys, in the order Id,
        /// SolutionId, ExecutionTime.
        /// </summary>
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.DisableRoute _Obj = (CALTADEX.Optimizer.DisableRoute)Obj;
            
            Writer.OpenObject();
            
            Writer.WriteKey("Id");
            Writer.WriteLong(_Obj.Id);
            
            Writer.WriteKey("SolutionId");
            Writer.WriteLong(_Obj.SolutionId);
            
            Writer.WriteKey("ExecutionTime");
            Writer.WriteDouble(_Obj.ExecutionTime);
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// Only Id, SolutionId and ExecutionTime are assigned; any other key, such as a StartTime
        /// or Orders copied from a FixRoute object, is skipped rather than assigned.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Optimizer.DisableRoute obj = new CALTADEX.Optimizer.DisableRoute();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Id":
                        obj.Id = Reader.GetLong();
                        break;
                        
                    case "SolutionId":
                        obj.SolutionId = Reader.GetLong();
                        break;
                        
                    case "ExecutionTime":
                        obj.ExecutionTime = Reader.GetDouble();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
}
