/*
 * Converts a VehicleMark to and from a JSON object. ParentRef is handed to the serializer the type
 * resolver returns for EntityRef and is left out when null. Name is left out when null. IsFolder,
 * Id, Active and Version are always written. Deserialize matches keys by name, in any order.
 */
using System;
using System.Text;

namespace CALTADEX.JSON
{
	public class TL_Data_VehicleMark : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.VehicleMark)Obj;
			Writer.OpenObject();
			if (InitObj.ParentRef != null)
			{
				Writer.WriteKey("ParentRef");
				// The EntityRef serializer writes the whole nested object as the ParentRef value.
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Serialize(InitObj.ParentRef, Writer, TypeResolver);
			}
			Writer.WriteKey("IsFolder");
			Writer.WriteBool(InitObj.IsFolder);
			if (InitObj.Name != null)
			{
				Writer.WriteKey("Name");
				Writer.WriteString(InitObj.Name);
			}
			Writer.WriteKey("Id");
			Writer.WriteGuid(InitObj.Id);
			Writer.WriteKey("Active");
			Writer.WriteBool(InitObj.Active);
			Writer.WriteKey("Version");
			Writer.WriteGuid(InitObj.Version);
			Writer.CloseObject();
		}

		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			var InitObj = new CALTADEX.Data.VehicleMark();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "ParentRef":
						// The nested Deserialize must consume the entire ParentRef object, so that
						// the loop's next GetNextKey call finds the VehicleMark's following key.
						InitObj.ParentRef = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Deserialize(Reader, TypeResolver);
						break;
					case "IsFolder":
						InitObj.IsFolder = Reader.GetBool();
						break;
					case "Name":
						InitObj.Name = Reader.GetString();
						break;
					case "Id":
						InitObj.Id = Reader.GetGuid();
						break;
					case "Active":
						InitObj.Active = Reader.GetBool();
						break;
					case "Version":
						InitObj.Version = Reader.GetGuid();
						break;
					default:
						// Unknown keys are skipped, and a missing key leaves its field as the new
						// instance sets it.
						Reader.SkipValue();
						break;
				}

				Key = Reader.GetNextKey();
			}
			return InitObj;
		}
	}
}
