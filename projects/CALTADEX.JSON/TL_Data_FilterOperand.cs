/*
 * Converts a FilterOperand to and from a JSON object that holds a field name, an operator and one
 * value slot of each kind: date, string, double, Guid and integer. Serialize writes every slot and
 * leaves out only a null FieldName or a null StringValue. The Operator is written as an enum name
 * supplied by the type resolver. Deserialize matches keys by name in any order, so an absent key
 * leaves its field as the new instance sets it.
 */
using System.Text;

namespace CALTADEX.JSON
{
	public class TL_Data_FilterOperand : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.FilterOperand)Obj;
			Writer.OpenObject();
			if (InitObj.FieldName != null)
			{
				Writer.WriteKey("FieldName");
				Writer.WriteString(InitObj.FieldName);
			}
			Writer.WriteKey("Operator");
			// The operator is written as a name rather than a number. Deserialize converts it back
			// with GetEnumValue, so both calls must map the same names.
			Writer.WriteString(TypeResolver.GetEnumName(typeof(CALTADEX.Data.FilterOperand.Operators), InitObj.Operator));
			Writer.WriteKey("DateValue");
			// The non-nullable slots are written even when the operand does not use them, so every
			// object carries DateValue, NumberValue, GuidValue and IntegerValue.
			Writer.WriteDateTime(InitObj.DateValue);
			if (InitObj.StringValue != null)
			{
				Writer.WriteKey("StringValue");
				Writer.WriteString(InitObj.StringValue);
			}
			Writer.WriteKey("NumberValue");
			Writer.WriteDouble(InitObj.NumberValue);
			Writer.WriteKey("GuidValue");
			Writer.WriteGuid(InitObj.GuidValue);
			Writer.WriteKey("IntegerValue");
			Writer.WriteInteger(InitObj.IntegerValue);
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			var InitObj = new CALTADEX.Data.FilterOperand();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "FieldName":
						InitObj.FieldName = Reader.GetString();
						break;
					case "Operator":
						// The object returned by GetEnumValue is cast to Operators.
						InitObj.Operator = (CALTADEX.Data.FilterOperand.Operators)TypeResolver.GetEnumValue(typeof(CALTADEX.Data.FilterOperand.Operators), Reader.GetString());
						break;
					case "DateValue":
						InitObj.DateValue = Reader.GetDateTime();
						break;
					case "StringValue":
						InitObj.StringValue = Reader.GetString();
						break;
					case "NumberValue":
						InitObj.NumberValue = Reader.GetDouble();
						break;
					case "GuidValue":
						InitObj.GuidValue = Reader.GetGuid();
						break;
					case "IntegerValue":
						InitObj.IntegerValue = Reader.GetInteger();
						break;
					default:
						// Unknown keys are skipped so that the reader reaches the next key.
						Reader.SkipValue();
						break;
				}

				Key = Reader.GetNextKey();
			}
			return InitObj;
		}
	}
}
