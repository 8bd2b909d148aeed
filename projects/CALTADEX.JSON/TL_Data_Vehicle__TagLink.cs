/*
 * Serializes a vehicle-to-tag link as a JSON object. The Vehicle and Tag references each go
 * through the serializer the resolver returns for their own reference type, and Id, Active and
 * Version are written inline. The two references are written only when non-null, and the Guids and
 * flag are always written. Deserialize builds a new link from whatever keys appear and skips
 * unknown ones.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_Vehicle__TagLink : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.Vehicle.TagLink _Obj = (CALTADEX.Data.Vehicle.TagLink)Obj;
			Writer.OpenObject();
			// The key is written only when the reference exists, so the nested serializer is never
			// handed a null.
			if (_Obj.Vehicle != null)
			{
				Writer.WriteKey("Vehicle");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef)).Serialize(_Obj.Vehicle, Writer, TypeResolver);
			}
			if (_Obj.Tag != null)
			{
				Writer.WriteKey("Tag");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.TagRef)).Serialize(_Obj.Tag, Writer, TypeResolver);
			}
			// Id, Active and Version are value types and appear in every output.
			Writer.WriteKey("Id");
			Writer.WriteGuid(_Obj.Id);
			Writer.WriteKey("Active");
			Writer.WriteBool(_Obj.Active);
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.Vehicle.TagLink _Obj = new CALTADEX.Data.Vehicle.TagLink();
			Reader.FindObject();
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "Vehicle":
						// The reference serializer reads the whole nested object, and the key loop
						// then continues after it.
						_Obj.Vehicle = (CALTADEX.Data.VehicleRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleRef)).Deserialize(Reader, TypeResolver);
						break;
					case "Tag":
						_Obj.Tag = (CALTADEX.Data.TagRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.TagRef)).Deserialize(Reader, TypeResolver);
						break;
					case "Id":
						_Obj.Id = Reader.GetGuid();
						break;
					case "Active":
						_Obj.Active = Reader.GetBool();
						break;
					case "Version":
						_Obj.Version = Reader.GetGuid();
						break;
					// Keys outside the five known ones are skipped, and a repeated key keeps the
					// last value read.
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
