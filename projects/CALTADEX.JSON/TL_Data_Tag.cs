/*
 * Converts a Tag to and from a JSON object with the keys Name, Id, Active and Version. Only Name
 * is left out, and only when it is null.
 */
using System;
using System.Text;

namespace CALTADEX.JSON
{
	public class TL_Data_Tag : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.Tag)Obj;
			Writer.OpenObject();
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
			var InitObj = new CALTADEX.Data.Tag();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					// Keys may arrive in any order. A repeated key overwrites the earlier value,
					// and an absent key leaves its field as the new instance sets it.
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
