/*
 * Writes an update script as a JSON object with a string Id, a string Text and a Guid Version, and
 * reads it back. Id and Text are left out when null, while Version is always written. Reading
 * assigns the known keys and skips the rest.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_UpdateScript : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.UpdateScript _Obj = (CALTADEX.Data.UpdateScript)Obj;
			Writer.OpenObject();
			// Id is a string in this type, so it is read with GetString and not with GetGuid.
			if (_Obj.Id != null)
			{
				Writer.WriteKey("Id");
				Writer.WriteString(_Obj.Id);
			}
			if (_Obj.Text != null)
			{
				Writer.WriteKey("Text");
				Writer.WriteString(_Obj.Text);
			}
			// Version is a Guid and cannot be null, so it is written unconditionally.
			Writer.WriteKey("Version");
			Writer.WriteGuid(_Obj.Version);
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.UpdateScript _Obj = new CALTADEX.Data.UpdateScript();
			Reader.FindObject();
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "Id":
						_Obj.Id = Reader.GetString();
						break;
					case "Text":
						_Obj.Text = Reader.GetString();
						break;
					case "Version":
						_Obj.Version = Reader.GetGuid();
						break;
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
