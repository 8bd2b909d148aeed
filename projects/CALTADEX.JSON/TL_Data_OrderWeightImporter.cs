/*
 * Converts an OrderWeightImporter to and from a JSON object with one optional string key, "Value".
 * Serialize and Deserialize do not use the type resolver argument.
 */
using System.Text;

namespace CALTADEX.JSON
{
	public class TL_Data_OrderWeightImporter : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			// Obj must be an OrderWeightImporter, or this cast throws InvalidCastException.
			var InitObj = (CALTADEX.Data.OrderWeightImporter)Obj;
			Writer.OpenObject();
			// A null Value writes no key and produces an empty object; reading that back leaves
			// Value as the new instance sets it.
			if (InitObj.Value != null)
			{
				Writer.WriteKey("Value");
				Writer.WriteString(InitObj.Value);
			}
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			var InitObj = new CALTADEX.Data.OrderWeightImporter();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "Value":
						InitObj.Value = Reader.GetString();
						break;
					default:
						// Unknown keys are skipped so the reader stays aligned for the next
						// GetNextKey call.
						Reader.SkipValue();
						break;
				}

				Key = Reader.GetNextKey();
			}
			return InitObj;
		}
	}
}
