/*
 * Serializes the one Value string of this importer into a JSON object and restores it. The key is
 * written only for a non-null Value. On reading, keys other than Value are skipped, so extra input
 * fields are tolerated.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_OrderVolume2Importer : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.OrderVolume2Importer _Obj = (CALTADEX.Data.OrderVolume2Importer)Obj;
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
			CALTADEX.Data.OrderVolume2Importer _Obj = new CALTADEX.Data.OrderVolume2Importer();
			Reader.FindObject();
			// Keys are consumed one at a time until GetNextKey reports the end of the object with
			// null.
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
