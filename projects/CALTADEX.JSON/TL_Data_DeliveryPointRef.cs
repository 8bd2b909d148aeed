/*
 * Serializes a delivery point reference as an object holding only its Id and Version Guids, and
 * rebuilds it from that form. No key is optional on output. On input, any key other than these two
 * is skipped.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_DeliveryPointRef : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.DeliveryPointRef _Obj = (CALTADEX.Data.DeliveryPointRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
			Writer.WriteGuid(_Obj.Id);
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.DeliveryPointRef _Obj = new CALTADEX.Data.DeliveryPointRef();
			Reader.FindObject();
			// Keys may arrive in any order, and a repeated key overwrites the earlier value.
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
