/*
 * Serializes a user reference as a JSON object with its two Guids, Id and Version, and restores
 * it. Both keys are always present in the output. Any other key in the input is skipped.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_UserRef : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.UserRef _Obj = (CALTADEX.Data.UserRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
			Writer.WriteGuid(_Obj.Id);
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.UserRef _Obj = new CALTADEX.Data.UserRef();
			Reader.FindObject();
			// Keys can come in any order, and if one repeats, the later value overwrites the
			// earlier.
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "Id":
						_Obj.Id = Reader.GetGuid();
						break;
					case "Version":
						_Obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return _Obj;
		}
		
		#endregion
	}
}
