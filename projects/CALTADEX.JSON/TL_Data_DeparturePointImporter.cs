/*
 * Maps an importer holding one string, Value, to a JSON object and back. When Value is null the
 * object is written with no keys, and reading that object leaves Value at its default.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_DeparturePointImporter : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.DeparturePointImporter _Obj = (CALTADEX.Data.DeparturePointImporter)Obj;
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
			CALTADEX.Data.DeparturePointImporter _Obj = new CALTADEX.Data.DeparturePointImporter();
			Reader.FindObject();
			// Any key other than Value is skipped. A repeated Value key keeps the last string
			// read.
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
