/*
 * Writes a Filter as a JSON object whose Operands key holds an array. Each element is handled by
 * the serializer that the type resolver returns for FilterOperand. Deserialize reads the array
 * back through the same resolved serializer and appends each result to Operands. A null Operands
 * omits the key.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_Filter : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.Filter)Obj;
			Writer.OpenObject();
			if (InitObj.Operands != null)
			{
				Writer.WriteKey("Operands");
				Writer.OpenArray();
				// The serializer is resolved once before the loop and reused for every element.
				ISerializer ItemVal = TypeResolver.GetSerializer(typeof(CALTADEX.Data.FilterOperand));
				foreach (CALTADEX.Data.FilterOperand ItemKey in InitObj.Operands)
				{
					// This call is made before each element, the first one included.
					Writer.WriteArrayElement();
					ItemVal.Serialize(ItemKey, Writer, TypeResolver);
				}
				Writer.CloseArray();
			}
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			var InitObj = new CALTADEX.Data.Filter();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "Operands":
						Reader.FindArray();
						// An empty array returns false here, so nothing is added and no serializer
						// is resolved.
						if (Reader.FindFirstArrayValue())
						{
							ISerializer ItemVal = TypeResolver.GetSerializer(typeof(CALTADEX.Data.FilterOperand));
							do
							{
								// Results are appended to the existing Operands collection, so a
								// repeated Operands key adds to the earlier items instead of
								// replacing them.
								InitObj.Operands.Add((CALTADEX.Data.FilterOperand)ItemVal.Deserialize(Reader, TypeResolver));
							}
							while (Reader.FindNextArrayValue());
						}
						break;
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
