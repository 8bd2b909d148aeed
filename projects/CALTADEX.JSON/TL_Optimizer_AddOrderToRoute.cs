/*
 * Converts an AddOrderToRoute message to and from a JSON object with the keys Route, Orders,
 * SolutionId and ExecutionTime. Serialize writes the keys in that fixed order. Deserialize reads
 * them in any order and skips unknown ones, so the two sides need to agree only on key names.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_AddOrderToRoute: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.AddOrderToRoute OBJ = (CALTADEX.Optimizer.AddOrderToRoute) Obj;
			Writer.OpenObject();
			Writer.WriteKey("Route");
			Writer.WriteLong(OBJ.Route);

			// A null Orders list omits the key, while an empty list still writes an empty array.
			if(OBJ.Orders != null)			{
				Writer.WriteKey("Orders");
				Writer.OpenArray();
					foreach(System.Int64 O__Orders in OBJ.Orders)				{
					Writer.WriteArrayElement();
Writer.WriteLong(O__Orders);}				Writer.CloseArray();
						}
			Writer.WriteKey("SolutionId");
		// SolutionId and ExecutionTime are read and written through the OptMessage view of the
		// object.
		Writer.WriteLong(((CALTADEX.Optimizer.OptMessage) OBJ).SolutionId);
			Writer.WriteKey("ExecutionTime");
		Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage) OBJ).ExecutionTime);
			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.AddOrderToRoute OBJ = new CALTADEX.Optimizer.AddOrderToRoute();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				// A null key ends the object; any field whose key never appeared keeps the value
				// the new object was constructed with.
				if(p == null) break;
				switch(p)
				{
				case "Route":
					OBJ.Route = Reader.GetLong();
					break;

				case "Orders":
					Reader.FindArray();
					if(Reader.FindFirstArrayValue())
					{
						do
						{
							// Values are appended to the existing list, so a repeated "Orders"
							// key, say [1,2] then [3], leaves 1, 2, 3.
							OBJ.Orders.Add(Reader.GetLong());
						 } while(Reader.FindNextArrayValue());
					}
					break;

				case "SolutionId":
				((CALTADEX.Optimizer.OptMessage) OBJ).SolutionId = Reader.GetLong();
					break;

				case "ExecutionTime":
				((CALTADEX.Optimizer.OptMessage) OBJ).ExecutionTime = Reader.GetDouble();
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_AddOrderToRoute
}
