/*
 * Converts a GetDeletedRoutesRequest to and from a JSON object with two Guid keys, TaskId and
 * APIKey. APIKey is held on the OptimizerRequest base rather than the OptMessage base used by the
 * optimizer messages. Both keys are written on every call, and Deserialize reads them in any
 * order, skipping anything else.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_GetDeletedRoutesRequest: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.GetDeletedRoutesRequest OBJ = (CALTADEX.Optimizer.GetDeletedRoutesRequest) Obj;
			Writer.OpenObject();
			Writer.WriteKey("TaskId");
		Writer.WriteGuid(OBJ.TaskId);
			Writer.WriteKey("APIKey");
		Writer.WriteGuid(((CALTADEX.Optimizer.OptimizerRequest) OBJ).APIKey);
			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.GetDeletedRoutesRequest OBJ = new CALTADEX.Optimizer.GetDeletedRoutesRequest();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "TaskId":
					// Both Guids go through GetGuid, matching the WriteGuid calls in Serialize.
					OBJ.TaskId = Reader.GetGuid();
					break;

				case "APIKey":
				((CALTADEX.Optimizer.OptimizerRequest) OBJ).APIKey = Reader.GetGuid();
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_GetDeletedRoutesRequest
}
