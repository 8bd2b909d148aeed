/*
 * Converts an address record to and from a JSON object through JSONWriter and JSONReader, and
 * hands the nested location to whatever serializer the resolver returns for GeoPoint. Serialize
 * always writes the two flags, but writes each string and the location only when it is non-null,
 * so a null field becomes an absent key. Deserialize fills a new record key by key, in any order,
 * and absent keys keep the record's defaults.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_AddressInfo : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.AddressInfo _Obj = (CALTADEX.Data.AddressInfo)Obj;
			Writer.OpenObject();
			// The key and the nested object are written together, so a null location leaves no key
			// without a value.
			if (_Obj.Location != null)
			{
				Writer.WriteKey("Location");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(_Obj.Location, Writer, TypeResolver);
			}
			// Bools cannot be null, so these two keys appear in every output.
			Writer.WriteKey("LocSetManually");
			Writer.WriteBool(_Obj.LocSetManually);
			Writer.WriteKey("FuzzyGeocoded");
			Writer.WriteBool(_Obj.FuzzyGeocoded);
			if (_Obj.Raw != null)
			{
				Writer.WriteKey("Raw");
				Writer.WriteString(_Obj.Raw);
			}
			if (_Obj.OriginalRaw != null)
			{
				Writer.WriteKey("OriginalRaw");
				Writer.WriteString(_Obj.OriginalRaw);
			}
			if (_Obj.Region != null)
			{
				Writer.WriteKey("Region");
				Writer.WriteString(_Obj.Region);
			}
			if (_Obj.City != null)
			{
				Writer.WriteKey("City");
				Writer.WriteString(_Obj.City);
			}
			if (_Obj.Street != null)
			{
				Writer.WriteKey("Street");
				Writer.WriteString(_Obj.Street);
			}
			if (_Obj.House != null)
			{
				Writer.WriteKey("House");
				Writer.WriteString(_Obj.House);
			}
			if (_Obj.Building != null)
			{
				Writer.WriteKey("Building");
				Writer.WriteString(_Obj.Building);
			}
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.AddressInfo _Obj = new CALTADEX.Data.AddressInfo();
			Reader.FindObject();
			// The loop runs until GetNextKey returns null. A key that appears twice overwrites the
			// earlier value.
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "Location":
						// The nested GeoPoint serializer consumes the whole value object, so the
						// loop resumes at the next key.
						_Obj.Location = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver);
						break;
					case "LocSetManually":
						_Obj.LocSetManually = Reader.GetBool();
						break;
					case "FuzzyGeocoded":
						_Obj.FuzzyGeocoded = Reader.GetBool();
						break;
					case "Raw":
						_Obj.Raw = Reader.GetString();
						break;
					case "OriginalRaw":
						_Obj.OriginalRaw = Reader.GetString();
						break;
					case "Region":
						_Obj.Region = Reader.GetString();
						break;
					case "City":
						_Obj.City = Reader.GetString();
						break;
					case "Street":
						_Obj.Street = Reader.GetString();
						break;
					case "House":
						_Obj.House = Reader.GetString();
						break;
					case "Building":
						_Obj.Building = Reader.GetString();
						break;
					// Unknown keys are skipped with SkipValue so that extra fields do not stop the
					// read.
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
