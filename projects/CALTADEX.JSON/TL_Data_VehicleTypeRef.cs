/*
 * Converts a VehicleTypeRef to and from a JSON object with two Guid keys, Id and Version, and
 * always writes both.
 */
using System;

namespace CALTADEX.JSON
{
	public class TL_Data_VehicleTypeRef : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.VehicleTypeRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
			Writer.WriteGuid(InitObj.Id);
			Writer.WriteKey("Version");
			Writer.WriteGuid(InitObj.Version);
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			var InitObj = new CALTADEX.Data.VehicleTypeRef();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					// Keys are matched by name, so Version may come before Id. A missing key
					// leaves that Guid as the new instance sets it.
					case "Id":
						InitObj.Id = Reader.GetGuid();
						break;
					case "Version":
						InitObj.Version = Reader.GetGuid();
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
