/*
 * Converts a GetPlanningStateResponse to and from a JSON object holding an optional Description, a
 * double Progress, a bool IsCompleted, an integer Routes and an optional ErrorDescription. The two
 * strings are written only when non-null. Progress, IsCompleted and Routes have no null check, so
 * even a minimal output carries those three keys.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_GetPlanningStateResponse: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.GetPlanningStateResponse OBJ = (CALTADEX.Optimizer.GetPlanningStateResponse) Obj;
			Writer.OpenObject();

			if(OBJ.Description != null)			{
				Writer.WriteKey("Description");
				// Progress is written whether or not the Description block before it produced a
				// key.
				Writer.WriteString(OBJ.Description);}			Writer.WriteKey("Progress");
		Writer.WriteDouble(OBJ.Progress);
			Writer.WriteKey("IsCompleted");
		Writer.WriteBool(OBJ.IsCompleted);
			Writer.WriteKey("Routes");
		// Routes here is a single value written with WriteInteger, unlike the Guid list of the
		// same name in GetDeletedRoutesResponse.
		Writer.WriteInteger(OBJ.Routes);

			if(OBJ.ErrorDescription != null)			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(OBJ.ErrorDescription);}

			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.GetPlanningStateResponse OBJ = new CALTADEX.Optimizer.GetPlanningStateResponse();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Description":
					OBJ.Description = Reader.GetString();
					break;
				case "Progress":
					OBJ.Progress = Reader.GetDouble();
					break;
				case "IsCompleted":
					OBJ.IsCompleted = Reader.GetBool();
					break;
				case "Routes":
					OBJ.Routes = Reader.GetInteger();
					break;

				case "ErrorDescription":
					OBJ.ErrorDescription = Reader.GetString();
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_GetPlanningStateResponse
}
