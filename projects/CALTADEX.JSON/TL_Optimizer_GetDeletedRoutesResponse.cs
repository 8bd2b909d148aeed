/*
 * Converts a GetDeletedRoutesResponse to and from a JSON object holding a Guid array Routes and an
 * optional ErrorDescription string. Only non-null members are written, so a response with no error
 * text carries no ErrorDescription key. Deserialize then leaves that field as constructed.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_GetDeletedRoutesResponse: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.GetDeletedRoutesResponse OBJ = (CALTADEX.Optimizer.GetDeletedRoutesResponse) Obj;
			Writer.OpenObject();

			if(OBJ.Routes != null)			{
				Writer.WriteKey("Routes");
				Writer.OpenArray();
					foreach(System.Guid O__Routes in OBJ.Routes)				{
					Writer.WriteArrayElement();
Writer.WriteGuid(O__Routes);}				Writer.CloseArray();
						}

			// An empty string is still written; only null drops the key.
			if(OBJ.ErrorDescription != null)			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(OBJ.ErrorDescription);}

			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.GetDeletedRoutesResponse OBJ = new CALTADEX.Optimizer.GetDeletedRoutesResponse();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Routes":
					Reader.FindArray();
					if(Reader.FindFirstArrayValue())
					{
						do
						{
							// Each Guid is appended to the Routes list already on the new object;
							// an empty array adds none.
							OBJ.Routes.Add(Reader.GetGuid());
						 } while(Reader.FindNextArrayValue());
					}
					break;

				case "ErrorDescription":
					OBJ.ErrorDescription = Reader.GetString();
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_GetDeletedRoutesResponse
}
