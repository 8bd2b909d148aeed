/*
 * Round-trips an invoice line reference as a JSON object containing its Id and Version Guids.
 * Serialize always emits both. Deserialize starts from a new object, assigns whichever of the two
 * keys it meets, and skips the rest.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_InvoiceLineRef : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.InvoiceLineRef _Obj = (CALTADEX.Data.InvoiceLineRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
			Writer.WriteGuid(_Obj.Id);
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.InvoiceLineRef _Obj = new CALTADEX.Data.InvoiceLineRef();
			Reader.FindObject();
			// With duplicate keys the last value wins, because each case simply assigns.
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
