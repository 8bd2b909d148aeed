/*
 * Converts an EnableRoute message to and from a JSON object with the route Id and the OptMessage
 * fields SolutionId and ExecutionTime. Serialize writes all three keys on every call. Deserialize
 * tolerates any order and missing or extra keys, and leaves missing fields at their constructed
 * values.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_EnableRoute: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.EnableRoute OBJ = (CALTADEX.Optimizer.EnableRoute) Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
		Writer.WriteLong(OBJ.Id);
			Writer.WriteKey("SolutionId");
		Writer.WriteLong(((CALTADEX.Optimizer.OptMessage) OBJ).SolutionId);
			Writer.WriteKey("ExecutionTime");
		Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage) OBJ).ExecutionTime);
			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.EnableRoute OBJ = new CALTADEX.Optimizer.EnableRoute();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Id":
					// Id is read as a 64-bit value here, unlike the Guid Id used by TSPRoute.
					OBJ.Id = Reader.GetLong();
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

	}//TL_Optimizer_EnableRoute
}
