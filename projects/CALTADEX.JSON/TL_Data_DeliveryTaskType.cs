/*
 * Converts a DeliveryTaskType to and from a JSON object with the keys Type, Name, Id, Active and
 * Version. Type is written as the enum member's name obtained through the type resolver. Name is
 * left out when it is null, and the other four keys are always written.
 */
using System;
using System.Text;

namespace CALTADEX.JSON
{
	public class TL_Data_DeliveryTaskType : ISerializer
	{
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			var InitObj = (CALTADEX.Data.DeliveryTaskType)Obj;
			Writer.OpenObject();
			Writer.WriteKey("Type");
			// The enum is stored as the name GetEnumName returns. Deserialize turns that name back
			// into a value with GetEnumValue, so both calls must map the same names.
			Writer.WriteString(TypeResolver.GetEnumName(typeof(CALTADEX.Data.DeliveryTaskType.Types), InitObj.Type));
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
			var InitObj = new CALTADEX.Data.DeliveryTaskType();
			Reader.FindObject();
			string Key = Reader.GetNextKey();
			while (Key != null)
			{
				switch (Key)
				{
					case "Type":
						// GetEnumValue returns an object, which is cast to Types. Because every
						// key is matched by name, the keys may arrive in any order.
						InitObj.Type = (CALTADEX.Data.DeliveryTaskType.Types)TypeResolver.GetEnumValue(typeof(CALTADEX.Data.DeliveryTaskType.Types), Reader.GetString());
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
