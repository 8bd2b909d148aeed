/*
 * Writes a constant reference as a JSON object with its two Guids, Id and Version, and reads it
 * back. Both Guids are always written. On reading, a missing key leaves the new object's default
 * and an unknown key is skipped.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_ConstantRef : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.ConstantRef _Obj = (CALTADEX.Data.ConstantRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
			Writer.WriteGuid(_Obj.Id);
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.ConstantRef _Obj = new CALTADEX.Data.ConstantRef();
			Reader.FindObject();
			// Key order in the input does not matter, and a repeated key keeps its last value.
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
