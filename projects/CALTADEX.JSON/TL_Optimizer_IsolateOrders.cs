/*
 * Converts an IsolateOrders message to and from a JSON object with an Orders array of 64-bit
 * values and the SolutionId and ExecutionTime from the OptMessage base. Serialize writes Orders
 * only when the list is non-null, then the two base fields unconditionally. Deserialize reads keys
 * in any order, appends array values to the object's existing Orders list and skips unknown keys.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_IsolateOrders: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.IsolateOrders OBJ = (CALTADEX.Optimizer.IsolateOrders) Obj;
			Writer.OpenObject();

			if(OBJ.Orders != null)			{
				Writer.WriteKey("Orders");
				Writer.OpenArray();
					// WriteArrayElement precedes each value; for Orders 5 and 9 the call sequence
					// is OpenArray, mark, 5, mark, 9, CloseArray.
					foreach(System.Int64 O__Orders in OBJ.Orders)				{
					Writer.WriteArrayElement();
Writer.WriteLong(O__Orders);}				Writer.CloseArray();
						}
			Writer.WriteKey("SolutionId");
		Writer.WriteLong(((CALTADEX.Optimizer.OptMessage) OBJ).SolutionId);
			Writer.WriteKey("ExecutionTime");
		Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage) OBJ).ExecutionTime);
			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.IsolateOrders OBJ = new CALTADEX.Optimizer.IsolateOrders();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Orders":
					Reader.FindArray();
					if(Reader.FindFirstArrayValue())
					{
						do
						{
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

	}//TL_Optimizer_IsolateOrders
}
