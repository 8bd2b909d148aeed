/*
 * Converts a RollbackRoute message to and from a JSON object with a 64-bit Id and the OptMessage
 * fields SolutionId and ExecutionTime, laid out key for key like EnableRoute. Serialize writes all
 * three keys in a fixed order. Deserialize takes them in any order and discards unknown keys with
 * SkipValue.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_RollbackRoute: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.RollbackRoute OBJ = (CALTADEX.Optimizer.RollbackRoute) Obj;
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
			CALTADEX.Optimizer.RollbackRoute OBJ = new CALTADEX.Optimizer.RollbackRoute();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Id":
					// A repeated Id key overwrites the earlier value, so the last occurrence wins.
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

	}//TL_Optimizer_RollbackRoute
}
