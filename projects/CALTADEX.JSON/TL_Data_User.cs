/*
 * Converts a User to and from a JSON object. Password and Name are written as strings when they
 * are not null. ParentRef is handed to the serializer the type resolver returns for EntityRef and
 * is left out when null. IsFolder, Id, Active and Version are always written. Deserialize matches
 * each key by name, so it does not depend on the order Serialize uses.
 */
using System;
using System.Text;

namespace CALTADEX.JSON
{
	public class TL_Data_User : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.User)Obj;
			Writer.OpenObject();
			if (InitObj.Password != null)
			{
				Writer.WriteKey("Password");
				Writer.WriteString(InitObj.Password);
			}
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
			var InitObj = new CALTADEX.Data.User();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "Password":
						InitObj.Password = Reader.GetString();
						break;
					case "ParentRef":
						// The nested Deserialize must consume the entire ParentRef object, so that
						// the next GetNextKey call finds the User's following key.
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
