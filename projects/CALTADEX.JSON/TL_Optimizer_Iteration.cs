/*
 * Converts an Iteration message to and from a JSON object with a Number plus the OptMessage fields
 * SolutionId and ExecutionTime. Serialize has no null checks, so it writes all three keys on every
 * call. Deserialize skips unknown keys and leaves absent ones at their constructed values.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_Iteration: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.Iteration OBJ = (CALTADEX.Optimizer.Iteration) Obj;
			Writer.OpenObject();
			Writer.WriteKey("Number");
		Writer.WriteInteger(OBJ.Number);
			Writer.WriteKey("SolutionId");
		Writer.WriteLong(((CALTADEX.Optimizer.OptMessage) OBJ).SolutionId);
			Writer.WriteKey("ExecutionTime");
		Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage) OBJ).ExecutionTime);
			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.Iteration OBJ = new CALTADEX.Optimizer.Iteration();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Number":
					// Number is read with GetInteger to match WriteInteger, while SolutionId uses
					// the GetLong and WriteLong pair.
					OBJ.Number = Reader.GetInteger();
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

	}//TL_Optimizer_Iteration
}
