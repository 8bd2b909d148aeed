/*
 * Converts an import column line reference to a JSON object with its Id and Version Guids, and
 * back. Output always contains both keys. Input may hold them in any order and may carry extra
 * keys, which are skipped.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_ImportColumnLineRef : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.ImportColumnLineRef _Obj = (CALTADEX.Data.ImportColumnLineRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
			Writer.WriteGuid(_Obj.Id);
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.ImportColumnLineRef _Obj = new CALTADEX.Data.ImportColumnLineRef();
			Reader.FindObject();
			// Reading stops when GetNextKey returns null, which ends the object opened by
			// FindObject.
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
