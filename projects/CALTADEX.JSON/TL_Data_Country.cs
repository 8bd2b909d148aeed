/*
 * Round-trips a country record as a JSON object with Name, Id, Active and Version. Name is left
 * out when null, and the other three are value types that are always written. Deserialize sets
 * only the keys it finds and skips any others.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_Country : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.Country _Obj = (CALTADEX.Data.Country)Obj;
			Writer.OpenObject();
			// A null name produces no key, so reading that output leaves Name at the new object's
			// default.
			if (_Obj.Name != null)
			{
				Writer.WriteKey("Name");
				Writer.WriteString(_Obj.Name);
			}
			Writer.WriteKey("Id");
			Writer.WriteGuid(_Obj.Id);
			Writer.WriteKey("Active");
			Writer.WriteBool(_Obj.Active);
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.Country _Obj = new CALTADEX.Data.Country();
			Reader.FindObject();
			// Each recognized key is read with the getter that matches the type it was written
			// with: string, Guid or bool.
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "Name":
						_Obj.Name = Reader.GetString();
						break;
					case "Id":
						_Obj.Id = Reader.GetGuid();
						break;
					case "Active":
						_Obj.Active = Reader.GetBool();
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
