/*
 * Converts a GeoPoint to and from a JSON object with two doubles, Lat and Lon, and always writes
 * both. On reading, keys are matched by name, so their order does not matter, and any other key is
 * skipped.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_GeoPoint : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.GeoPoint)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Lat");
			Writer.WriteDouble(InitObj.Lat);
			Writer.WriteKey("Lon");
			Writer.WriteDouble(InitObj.Lon);
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			// If a key is absent, that coordinate stays as the new instance sets it.
			var InitObj = new CALTADEX.Data.GeoPoint();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "Lat":
						InitObj.Lat = Reader.GetDouble();
						break;
					case "Lon":
						InitObj.Lon = Reader.GetDouble();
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
