/*
 * Converts a personal data record of five strings (first and last name, patronymic, identity
 * document and phone) to a JSON object and back. Each key is written only when its string is
 * non-null, so the output can hold anywhere from zero to five keys. Deserialize assigns the keys
 * it finds, leaves absent ones at their defaults and skips unknown ones.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_PersonalData : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.PersonalData _Obj = (CALTADEX.Data.PersonalData)Obj;
			Writer.OpenObject();
			// The five null checks are independent, so any subset of fields can be present.
			if (_Obj.FirstName != null)
			{
				Writer.WriteKey("FirstName");
				Writer.WriteString(_Obj.FirstName);
			}
			if (_Obj.LastName != null)
			{
				Writer.WriteKey("LastName");
				Writer.WriteString(_Obj.LastName);
			}
			if (_Obj.Patronymic != null)
			{
				Writer.WriteKey("Patronymic");
				Writer.WriteString(_Obj.Patronymic);
			}
			if (_Obj.IdentityDocument != null)
			{
				Writer.WriteKey("IdentityDocument");
				Writer.WriteString(_Obj.IdentityDocument);
			}
			if (_Obj.Phone != null)
			{
				Writer.WriteKey("Phone");
				Writer.WriteString(_Obj.Phone);
			}
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.PersonalData _Obj = new CALTADEX.Data.PersonalData();
			Reader.FindObject();
			// A field sent twice keeps its last value. A field that is absent is never set, so it
			// keeps whatever the new object starts with.
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "FirstName":
						_Obj.FirstName = Reader.GetString();
						break;
					case "LastName":
						_Obj.LastName = Reader.GetString();
						break;
					case "Patronymic":
						_Obj.Patronymic = Reader.GetString();
						break;
					case "IdentityDocument":
						_Obj.IdentityDocument = Reader.GetString();
						break;
					case "Phone":
						_Obj.Phone = Reader.GetString();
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
