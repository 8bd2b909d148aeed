/*
 * Converts a StopOptimizationResponse to and from a JSON object whose only member is an optional
 * ErrorDescription string. When ErrorDescription is null, Serialize writes an empty object, and
 * deserializing an empty object returns a new response with no field changed.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_StopOptimizationResponse: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.StopOptimizationResponse OBJ = (CALTADEX.Optimizer.StopOptimizationResponse) Obj;
			Writer.OpenObject();

			if(OBJ.ErrorDescription != null)			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(OBJ.ErrorDescription);}

			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.StopOptimizationResponse OBJ = new CALTADEX.Optimizer.StopOptimizationResponse();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{

				case "ErrorDescription":
					OBJ.ErrorDescription = Reader.GetString();
					break;

				// Every key other than ErrorDescription is skipped, so extra members in the input
				// have no effect.
				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_StopOptimizationResponse
}
