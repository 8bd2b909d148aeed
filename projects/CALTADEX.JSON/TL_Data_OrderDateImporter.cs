/*
 * Writes an order date importer's single Value string as a JSON object and reads it back. A null
 * Value produces an empty object, and an empty object leaves Value at the default of a new
 * instance.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_OrderDateImporter : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.OrderDateImporter _Obj = (CALTADEX.Data.OrderDateImporter)Obj;
			Writer.OpenObject();
			if (_Obj.Value != null)
			{
				Writer.WriteKey("Value");
				Writer.WriteString(_Obj.Value);
			}
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.OrderDateImporter _Obj = new CALTADEX.Data.OrderDateImporter();
			Reader.FindObject();
			// Only the Value key is recognized, and every other key's value is skipped.
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "Value":
						_Obj.Value = Reader.GetString();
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
