/*
 * Converts a PlannedVisit to and from a JSON object. The nested ADR address and Store reference
 * are handed to the serializers the type resolver returns for AddressInfo and StoreRef. StartTime,
 * EndTime and Stay are written directly. Each nested object is left out when it is null. On
 * reading, each nested Deserialize call consumes its object from the same reader before the loop
 * asks for the next key.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_PlannedVisit : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.PlannedVisit)Obj;
			Writer.OpenObject();
			if (InitObj.ADR != null)
			{
				Writer.WriteKey("ADR");
				// The nested serializer writes its whole object as the value of the key written
				// just before it.
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.AddressInfo)).Serialize(InitObj.ADR, Writer, TypeResolver);
			}
			if (InitObj.Store != null)
			{
				Writer.WriteKey("Store");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.StoreRef)).Serialize(InitObj.Store, Writer, TypeResolver);
			}
			Writer.WriteKey("StartTime");
			Writer.WriteDateTime(InitObj.StartTime);
			Writer.WriteKey("EndTime");
			Writer.WriteDateTime(InitObj.EndTime);
			Writer.WriteKey("Stay");
			Writer.WriteTimeSpan(InitObj.Stay);
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			var InitObj = new CALTADEX.Data.PlannedVisit();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "ADR":
						// The serializer is looked up on each call. Its result is cast to
						// AddressInfo, so the resolver must map AddressInfo to a serializer that
						// produces that type.
						InitObj.ADR = (CALTADEX.Data.AddressInfo)TypeResolver.GetSerializer(typeof(CALTADEX.Data.AddressInfo)).Deserialize(Reader, TypeResolver);
						break;
					case "Store":
						InitObj.Store = (CALTADEX.Data.StoreRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.StoreRef)).Deserialize(Reader, TypeResolver);
						break;
					case "StartTime":
						InitObj.StartTime = Reader.GetDateTime();
						break;
					case "EndTime":
						InitObj.EndTime = Reader.GetDateTime();
						break;
					case "Stay":
						// Stay is read as a TimeSpan, matching WriteTimeSpan in Serialize.
						InitObj.Stay = Reader.GetTimeSpan();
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
