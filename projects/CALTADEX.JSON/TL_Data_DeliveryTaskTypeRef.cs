/*
 * Writes and reads a delivery task type reference as a two-key JSON object made of the Id and
 * Version Guids. Both keys are written every time. When reading, missing keys keep the defaults of
 * the new object.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_DeliveryTaskTypeRef : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.DeliveryTaskTypeRef _Obj = (CALTADEX.Data.DeliveryTaskTypeRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
			Writer.WriteGuid(_Obj.Id);
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.DeliveryTaskTypeRef _Obj = new CALTADEX.Data.DeliveryTaskTypeRef();
			Reader.FindObject();
			// A key other than Id or Version is passed to SkipValue so the reader stays aligned
			// with the next key.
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
