/*
 * Converts a CopySolution message to and from a flat JSON object of SourceId, SolutionId and
 * ExecutionTime. Serialize has no null checks, so it writes all three keys on every call.
 * Deserialize matches keys by name in any order, skips unrecognised ones, and returns once
 * GetNextKey reports no further key.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_CopySolution: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.CopySolution OBJ = (CALTADEX.Optimizer.CopySolution) Obj;
			Writer.OpenObject();
			Writer.WriteKey("SourceId");
		Writer.WriteLong(OBJ.SourceId);
			Writer.WriteKey("SolutionId");
		// SolutionId follows the type's own SourceId and is taken through the OptMessage view of
		// the object.
		Writer.WriteLong(((CALTADEX.Optimizer.OptMessage) OBJ).SolutionId);
			Writer.WriteKey("ExecutionTime");
		Writer.WriteDouble(((CALTADEX.Optimizer.OptMessage) OBJ).ExecutionTime);
			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.CopySolution OBJ = new CALTADEX.Optimizer.CopySolution();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "SourceId":
					OBJ.SourceId = Reader.GetLong();
					break;

				case "SolutionId":
				((CALTADEX.Optimizer.OptMessage) OBJ).SolutionId = Reader.GetLong();
					break;

				case "ExecutionTime":
				((CALTADEX.Optimizer.OptMessage) OBJ).ExecutionTime = Reader.GetDouble();
					break;

				// Unknown keys are consumed with SkipValue, so the reader lands on the next key
				// instead of misreading the skipped value.
				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_CopySolution
}
