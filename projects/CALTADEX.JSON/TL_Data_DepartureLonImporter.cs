using System.Text;

namespace CALTADEX.JSON
{
	/// <summary>
	/// Writes and reads a DepartureLonImporter as an object with one optional string key, "Value".
	/// </summary>
	public class TL_Data_DepartureLonImporter : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.DepartureLonImporter)Obj;
			Writer.OpenObject();
			// A null Value is left out, so the object is written empty.
			if (InitObj.Value != null)
			{
				Writer.WriteKey("Value");
				Writer.WriteString(InitObj.Value);
			}
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			var InitObj = new CALTADEX.Data.DepartureLonImporter();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "Value":
						InitObj.Value = Reader.GetString();
						break;
					// Unknown keys are skipped.
					default:
						Reader.SkipValue();
						break;
				}

				Key = Reader.GetNextKey();
			}
			return InitObj;
		}
	}
}
