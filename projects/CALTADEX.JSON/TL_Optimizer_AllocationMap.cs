/*
 * Converts an AllocationMap message to and from a JSON object holding two arrays of 64-bit values,
 * Orders and Vehicles, plus the SolutionId and ExecutionTime from the OptMessage base. Each array
 * is written only when its list is non-null. Deserialize fills the lists element by element, in
 * whatever key order the input uses, and skips keys it does not know.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_AllocationMap: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.AllocationMap OBJ = (CALTADEX.Optimizer.AllocationMap) Obj;
			Writer.OpenObject();

			if(OBJ.Orders != null)			{
				Writer.WriteKey("Orders");
				Writer.OpenArray();
					foreach(System.Int64 O__Orders in OBJ.Orders)				{
					Writer.WriteArrayElement();
Writer.WriteLong(O__Orders);}				Writer.CloseArray();
						}
			// Vehicles and Orders are checked independently, so either key, both or neither may
			// appear in the output.
			if(OBJ.Vehicles != null)			{
				Writer.WriteKey("Vehicles");
				Writer.OpenArray();
					foreach(System.Int64 O__Vehicles in OBJ.Vehicles)				{
					Writer.WriteArrayElement();
Writer.WriteLong(O__Vehicles);}				Writer.CloseArray();
						}
			Writer.WriteKey("SolutionId");
		Writer.WriteLong(((CALTADEX.Optimizer.OptMessage) OBJ).SolutionId);
			Writer.WriteKey("ExecutionTime");
		Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage) OBJ).ExecutionTime);
			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.AllocationMap OBJ = new CALTADEX.Optimizer.AllocationMap();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Orders":
					Reader.FindArray();
					// When FindFirstArrayValue reports no first value, as for an empty array, the
					// do-while never runs and nothing is added.
					if(Reader.FindFirstArrayValue())
					{
						do
						{
							OBJ.Orders.Add(Reader.GetLong());
						 } while(Reader.FindNextArrayValue());
					}
					break;

				case "Vehicles":
					Reader.FindArray();
					if(Reader.FindFirstArrayValue())
					{
						do
						{
							// Vehicles are read into the new object's own list just like Orders,
							// so that list must exist before this Add.
							OBJ.Vehicles.Add(Reader.GetLong());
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

	}//TL_Optimizer_AllocationMap
}
