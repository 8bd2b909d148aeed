/*
 * Converts a TrackIntermediatePoint to and from a JSON object with an integer Position and double
 * Lat and Lon, and always writes all three. Reading matches keys by name and skips any others.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_TrackIntermediatePoint : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.TrackIntermediatePoint)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Position");
			Writer.WriteInteger(InitObj.Position);
			Writer.WriteKey("Lat");
			Writer.WriteDouble(InitObj.Lat);
			Writer.WriteKey("Lon");
			Writer.WriteDouble(InitObj.Lon);
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			var InitObj = new CALTADEX.Data.TrackIntermediatePoint();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "Position":
						// Position is read with GetInteger, matching WriteInteger in Serialize;
						// Lat and Lon use the double pair in the same way.
						InitObj.Position = Reader.GetInteger();
						break;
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
