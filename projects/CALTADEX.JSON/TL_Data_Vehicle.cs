/*
 * Converts a vehicle record to and from a JSON object. Scalars are written inline, the State enum
 * is written by name, and the mark, driver and parent references plus each tag link are delegated
 * to the serializers that the resolver returns for their types. Reference and string members are
 * written only when non-null, while numbers, times, flags and Guids are always written.
 * Deserialize reverses this key by key in any order, appending tag links to the list already held
 * by the new vehicle and skipping keys it does not know.
 */
using System;
namespace CALTADEX.JSON
{
	public class TL_Data_Vehicle : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.Vehicle _Obj = (CALTADEX.Data.Vehicle)Obj;
			Writer.OpenObject();
			// The enum is stored as the name returned by GetEnumName, not as its number, and
			// GetEnumValue turns that name back on read.
			Writer.WriteKey("State");
			Writer.WriteString(TypeResolver.GetEnumName(typeof(CALTADEX.Data.VehicleState), _Obj.State));
			if (_Obj.RegistrationId != null)
			{
				Writer.WriteKey("RegistrationId");
				Writer.WriteString(_Obj.RegistrationId);
			}
			if (_Obj.Mark != null)
			{
				Writer.WriteKey("Mark");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleMarkRef)).Serialize(_Obj.Mark, Writer, TypeResolver);
			}
			// A null tag list writes no key. A non-null empty list writes an empty array.
			if (_Obj.Tags != null)
			{
				Writer.WriteKey("Tags");
				Writer.OpenArray();
				{
					// One TagLink serializer is resolved before the loop and shared by every
					// element.
					ISerializer cs = TypeResolver.GetSerializer(typeof(CALTADEX.Data.Vehicle.TagLink));
					foreach (CALTADEX.Data.Vehicle.TagLink it in _Obj.Tags)
					{
						Writer.WriteArrayElement();
						cs.Serialize(it, Writer, TypeResolver);
					}
				}
				Writer.CloseArray();
			}
			// Capacity and volume are doubles and are always written, including zero values.
			Writer.WriteKey("LoadCapacity");
			Writer.WriteDouble(_Obj.LoadCapacity);
			Writer.WriteKey("BodyVolume");
			Writer.WriteDouble(_Obj.BodyVolume);
			// Both times go through WriteTimeSpan, so the reader must use GetTimeSpan to match the
			// writer's format.
			Writer.WriteKey("StartTime");
			Writer.WriteTimeSpan(_Obj.StartTime);
			Writer.WriteKey("RunningTime");
			Writer.WriteTimeSpan(_Obj.RunningTime);
			if (_Obj.Driver != null)
			{
				Writer.WriteKey("Driver");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.DriverRef)).Serialize(_Obj.Driver, Writer, TypeResolver);
			}
			if (_Obj.TrackColor != null)
			{
				Writer.WriteKey("TrackColor");
				Writer.WriteString(_Obj.TrackColor);
			}
			// The parent link is written with the general EntityRef serializer, not a
			// vehicle-specific one.
			if (_Obj.ParentRef != null)
			{
				Writer.WriteKey("ParentRef");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Serialize(_Obj.ParentRef, Writer, TypeResolver);
			}
			Writer.WriteKey("IsFolder");
			Writer.WriteBool(_Obj.IsFolder);
			if (_Obj.Name != null)
			{
				Writer.WriteKey("Name");
				Writer.WriteString(_Obj.Name);
			}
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
			CALTADEX.Data.Vehicle _Obj = new CALTADEX.Data.Vehicle();
			Reader.FindObject();
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "State":
						// The resolver converts the string back to the enum. Its result is cast
						// because GetEnumValue's return is not typed as VehicleState.
						_Obj.State = (CALTADEX.Data.VehicleState)TypeResolver.GetEnumValue(typeof(CALTADEX.Data.VehicleState), Reader.GetString());
						break;
					case "RegistrationId":
						_Obj.RegistrationId = Reader.GetString();
						break;
					case "Mark":
						_Obj.Mark = (CALTADEX.Data.VehicleMarkRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.VehicleMarkRef)).Deserialize(Reader, TypeResolver);
						break;
					case "Tags":
						// An empty Tags array skips the loop and never resolves the TagLink
						// serializer.
						Reader.FindArray();
						if (Reader.FindFirstArrayValue())
						{
							ISerializer cs = null;
							do
							{
								if (cs == null)
									cs = TypeResolver.GetSerializer(typeof(CALTADEX.Data.Vehicle.TagLink));
								// Items are added to the vehicle's existing list, so two Tags keys
								// in the input would append both arrays.
								_Obj.Tags.Add((CALTADEX.Data.Vehicle.TagLink)cs.Deserialize(Reader, TypeResolver));
							} while (Reader.FindNextArrayValue());
						}
						break;
					case "LoadCapacity":
						_Obj.LoadCapacity = Reader.GetDouble();
						break;
					case "BodyVolume":
						_Obj.BodyVolume = Reader.GetDouble();
						break;
					case "StartTime":
						_Obj.StartTime = Reader.GetTimeSpan();
						break;
					case "RunningTime":
						_Obj.RunningTime = Reader.GetTimeSpan();
						break;
					case "Driver":
						_Obj.Driver = (CALTADEX.Data.DriverRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DriverRef)).Deserialize(Reader, TypeResolver);
						break;
					case "TrackColor":
						_Obj.TrackColor = Reader.GetString();
						break;
					case "ParentRef":
						_Obj.ParentRef = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Deserialize(Reader, TypeResolver);
						break;
					case "IsFolder":
						_Obj.IsFolder = Reader.GetBool();
						break;
					case "Name":
						_Obj.Name = Reader.GetString();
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
					// Unknown keys are consumed by SkipValue, which keeps the reader positioned at
					// the next key.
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
