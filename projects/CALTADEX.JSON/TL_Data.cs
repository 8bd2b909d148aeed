/*
 * Converts a set of CALTADEX.Data types to and from JSON, with one ISerializer class per type, by
 * driving a JSONWriter and a JSONReader one field at a time. Each Serialize casts the object and
 * opens a JSON object. It writes value-type fields every time, writes reference fields only when
 * they are non-null, and then closes the object. Each Deserialize builds a fresh instance, finds
 * the object and switches on every key the reader yields until it returns null, skipping keys it
 * does not know. Nested objects and array elements go to the serializer that the ITypeResolver
 * returns for the declared field type. The same writer or reader and the same resolver are passed
 * down, so the whole tree shares one stream.
 */
namespace CALTADEX.JSON
{
	/// <summary>
	/// Handles the smallest field set, Version alone. Every other serializer here also writes
	/// Version, always as its last key.
	/// </summary>
	public class TL_Data_DataObj : CALTADEX.JSON.ISerializer
	{
		/// <summary>
		/// Obj must be a DataObj or a type derived from it, or the cast throws
		/// InvalidCastException. The resolver is not used by this method.
		/// </summary>
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DataObj obj = (CALTADEX.Data.DataObj)Obj;
			Writer.OpenObject();
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		/// <summary>
		/// Keys are matched by a C# string switch, which is ordinal and case-sensitive, so
		/// "version" falls to the default branch and is skipped. A missing Version key leaves the
		/// value that the new instance's constructor gave it.
		/// </summary>
		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DataObj obj = new CALTADEX.Data.DataObj();
			Reader.FindObject();
			// The loop ends only when GetNextKey returns null. Every branch, including default,
			// reads or skips the value that belongs to its key before GetNextKey is called again;
			// keep that pairing when adding a case.
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						// Because unknown keys are skipped, JSON written by a richer serializer
						// can still be read here. For example, a GuidDataObj's Id, Active and
						// Version read into a DataObj keeps only Version.
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Adds Id and Active ahead of Version. The order in which keys are written is fixed, but the
	/// reader accepts them in any order.
	/// </summary>
	public class TL_Data_GuidDataObj : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.GuidDataObj obj = (CALTADEX.Data.GuidDataObj)Obj;
			Writer.OpenObject();
			// Guid and bool are value types, so these keys are written unconditionally, even when
			// the fields still hold their defaults.
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Active" );
			Writer.WriteBool( obj.Active );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.GuidDataObj obj = new CALTADEX.Data.GuidDataObj();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					// If a key repeats, each occurrence is assigned in turn and the last one wins:
					// {"Id":A,"Id":B} yields Id == B.
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Active":
						obj.Active = Reader.GetBool();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Adds an optional Name to the GuidDataObj fields.
	/// </summary>
	public class TL_Data_Entity : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Entity obj = (CALTADEX.Data.Entity)Obj;
			Writer.OpenObject();
			// A null Name produces no key at all rather than a JSON null. On reading, the absent
			// key leaves Name as the constructor set it.
			if( obj.Name != null )
			{
				Writer.WriteKey( "Name" );
				Writer.WriteString( obj.Name );
			}
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Active" );
			Writer.WriteBool( obj.Active );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Entity obj = new CALTADEX.Data.Entity();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Name":
						obj.Name = Reader.GetString();
						break;
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Active":
						obj.Active = Reader.GetBool();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Adds ParentRef and IsFolder. The parent is written as a nested JSON object by the EntityRef
	/// serializer rather than inline.
	/// </summary>
	public class TL_Data_HierarchicalEntity : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.HierarchicalEntity obj = (CALTADEX.Data.HierarchicalEntity)Obj;
			Writer.OpenObject();
			if( obj.ParentRef != null )
			{
				Writer.WriteKey( "ParentRef" );
				// The serializer is chosen by the declared type EntityRef, not by ParentRef's
				// runtime type. If ParentRef holds a derived instance, only what the EntityRef
				// serializer writes goes out.
				TypeResolver.GetSerializer( typeof( CALTADEX.Data.EntityRef ) ).Serialize( obj.ParentRef, Writer, TypeResolver );
			}
			Writer.WriteKey( "IsFolder" );
			Writer.WriteBool( obj.IsFolder );
			if( obj.Name != null )
			{
				Writer.WriteKey( "Name" );
				Writer.WriteString( obj.Name );
			}
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Active" );
			Writer.WriteBool( obj.Active );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.HierarchicalEntity obj = new CALTADEX.Data.HierarchicalEntity();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "ParentRef":
						// The reader is passed on with this key's value still unread, and the
						// nested Deserialize consumes it; TL_Data_EntityRef, for one, begins with
						// its own FindObject. The result is cast to EntityRef, so any other type
						// returned here throws.
						obj.ParentRef = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer( typeof( CALTADEX.Data.EntityRef ) ).Deserialize( Reader, TypeResolver );
						break;
					case "IsFolder":
						obj.IsFolder = Reader.GetBool();
						break;
					case "Name":
						obj.Name = Reader.GetString();
						break;
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Active":
						obj.Active = Reader.GetBool();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Writes the full HierarchicalEntity key list itself instead of calling
	/// TL_Data_HierarchicalEntity. A field shared by Driver, Store and HierarchicalEntity therefore
	/// has to be added to each serializer separately.
	/// </summary>
	public class TL_Data_Driver : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Driver obj = (CALTADEX.Data.Driver)Obj;
			Writer.OpenObject();
			// PD is omitted when null. On reading, PD is replaced only when the key is present;
			// otherwise it keeps the constructor's value.
			if( obj.PD != null )
			{
				Writer.WriteKey( "PD" );
				TypeResolver.GetSerializer( typeof( CALTADEX.Data.PersonalData ) ).Serialize( obj.PD, Writer, TypeResolver );
			}
			if( obj.DrivingLicense != null )
			{
				Writer.WriteKey( "DrivingLicense" );
				Writer.WriteString( obj.DrivingLicense );
			}
			if( obj.ParentRef != null )
			{
				Writer.WriteKey( "ParentRef" );
				TypeResolver.GetSerializer( typeof( CALTADEX.Data.EntityRef ) ).Serialize( obj.ParentRef, Writer, TypeResolver );
			}
			Writer.WriteKey( "IsFolder" );
			Writer.WriteBool( obj.IsFolder );
			if( obj.Name != null )
			{
				Writer.WriteKey( "Name" );
				Writer.WriteString( obj.Name );
			}
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Active" );
			Writer.WriteBool( obj.Active );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		/// <summary>
		/// PD and ParentRef are delegated to nested serializers, and the remaining keys are read as
		/// scalars. Because the switch matches by key, the write order of Serialize does not
		/// constrain the input.
		/// </summary>
		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Driver obj = new CALTADEX.Data.Driver();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "PD":
						obj.PD = (CALTADEX.Data.PersonalData)TypeResolver.GetSerializer( typeof( CALTADEX.Data.PersonalData ) ).Deserialize( Reader, TypeResolver );
						break;
					case "DrivingLicense":
						obj.DrivingLicense = Reader.GetString();
						break;
					case "ParentRef":
						obj.ParentRef = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer( typeof( CALTADEX.Data.EntityRef ) ).Deserialize( Reader, TypeResolver );
						break;
					case "IsFolder":
						obj.IsFolder = Reader.GetBool();
						break;
					case "Name":
						obj.Name = Reader.GetString();
						break;
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Active":
						obj.Active = Reader.GetBool();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Handles a single optional string Value. A null Value serializes as {} and reads back as a
	/// fresh instance with Value left untouched.
	/// </summary>
	public class TL_Data_ColumnImporter : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.ColumnImporter obj = (CALTADEX.Data.ColumnImporter)Obj;
			Writer.OpenObject();
			if( obj.Value != null )
			{
				Writer.WriteKey( "Value" );
				Writer.WriteString( obj.Value );
			}
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.ColumnImporter obj = new CALTADEX.Data.ColumnImporter();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Value":
						obj.Value = Reader.GetString();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Uses the same lone optional Value string as the ColumnImporter serializer, with its own
	/// class and target type.
	/// </summary>
	public class TL_Data_DepartureAddressImporter : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DepartureAddressImporter obj = (CALTADEX.Data.DepartureAddressImporter)Obj;
			Writer.OpenObject();
			if( obj.Value != null )
			{
				Writer.WriteKey( "Value" );
				Writer.WriteString( obj.Value );
			}
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DepartureAddressImporter obj = new CALTADEX.Data.DepartureAddressImporter();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Value":
						obj.Value = Reader.GetString();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Writes Points as a JSON array of GeoPoint objects and reads it back by appending to the new
	/// Polygon's collection.
	/// </summary>
	public class TL_Data_Polygon : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Polygon obj = (CALTADEX.Data.Polygon)Obj;
			Writer.OpenObject();
			// A null Points is omitted, while an empty list writes an empty array. Both read back
			// as whatever collection the constructor created, because an empty array adds nothing.
			if( obj.Points != null )
			{
				Writer.WriteKey( "Points" );
				Writer.OpenArray();
				// The element serializer is resolved once, before the loop, and reused for every
				// point.
				CALTADEX.JSON.ISerializer serializer = TypeResolver.GetSerializer( typeof( CALTADEX.Data.GeoPoint ) );
				foreach( var item in obj.Points )
				{
					// WriteArrayElement is called once before each element's Serialize; keep the
					// two together when changing this loop.
					Writer.WriteArrayElement();
					serializer.Serialize( item, Writer, TypeResolver );
				}
				Writer.CloseArray();
			}
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Polygon obj = new CALTADEX.Data.Polygon();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Points":
						// FindFirstArrayValue returning false means there is no element. It guards
						// the do-while, whose body would otherwise deserialize one element
						// unconditionally before testing FindNextArrayValue.
						Reader.FindArray();
						if( Reader.FindFirstArrayValue() )
						{
							CALTADEX.JSON.ISerializer serializer = TypeResolver.GetSerializer( typeof( CALTADEX.Data.GeoPoint ) );
							do
							{
								// Points are appended with Add to the collection the new Polygon
								// already holds, so that collection must be non-null after
								// construction. A repeated Points key appends again: arrays of 2
								// and 3 points give 5.
								obj.Points.Add( (CALTADEX.Data.GeoPoint)serializer.Deserialize( Reader, TypeResolver ) );
							}
							while( Reader.FindNextArrayValue() );
						}
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Handles the HierarchicalEntity fields plus ADR, which is written as a nested object by the
	/// AddressInfo serializer.
	/// </summary>
	public class TL_Data_Store : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Store obj = (CALTADEX.Data.Store)Obj;
			Writer.OpenObject();
			if( obj.ADR != null )
			{
				Writer.WriteKey( "ADR" );
				TypeResolver.GetSerializer( typeof( CALTADEX.Data.AddressInfo ) ).Serialize( obj.ADR, Writer, TypeResolver );
			}
			if( obj.ParentRef != null )
			{
				Writer.WriteKey( "ParentRef" );
				TypeResolver.GetSerializer( typeof( CALTADEX.Data.EntityRef ) ).Serialize( obj.ParentRef, Writer, TypeResolver );
			}
			Writer.WriteKey( "IsFolder" );
			Writer.WriteBool( obj.IsFolder );
			if( obj.Name != null )
			{
				Writer.WriteKey( "Name" );
				Writer.WriteString( obj.Name );
			}
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Active" );
			Writer.WriteBool( obj.Active );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Store obj = new CALTADEX.Data.Store();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "ADR":
						// ADR is read through the resolver's AddressInfo serializer, and the cast
						// requires it to return an AddressInfo. An absent ADR key leaves the
						// constructor's value.
						obj.ADR = (CALTADEX.Data.AddressInfo)TypeResolver.GetSerializer( typeof( CALTADEX.Data.AddressInfo ) ).Deserialize( Reader, TypeResolver );
						break;
					case "ParentRef":
						obj.ParentRef = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer( typeof( CALTADEX.Data.EntityRef ) ).Deserialize( Reader, TypeResolver );
						break;
					case "IsFolder":
						obj.IsFolder = Reader.GetBool();
						break;
					case "Name":
						obj.Name = Reader.GetString();
						break;
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Active":
						obj.Active = Reader.GetBool();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Adds Date and AutoNumber to the GuidDataObj fields. Both are value types and are therefore
	/// always written.
	/// </summary>
	public class TL_Data_Document : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Document obj = (CALTADEX.Data.Document)Obj;
			Writer.OpenObject();
			Writer.WriteKey( "Date" );
			// The text form of the date is decided by WriteDateTime, so a round trip depends on
			// GetDateTime accepting what WriteDateTime produces.
			Writer.WriteDateTime( obj.Date );
			Writer.WriteKey( "AutoNumber" );
			Writer.WriteInteger( obj.AutoNumber );
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Active" );
			Writer.WriteBool( obj.Active );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.Document obj = new CALTADEX.Data.Document();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Date":
						obj.Date = Reader.GetDateTime();
						break;
					case "AutoNumber":
						obj.AutoNumber = Reader.GetInteger();
						break;
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Active":
						obj.Active = Reader.GetBool();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Handles the Document fields plus a VehicleRef, three doubles, and two arrays of nested
	/// objects: Orders holds RouteOrderLine and PlannedRoute holds PlannedRoutePoint.
	/// </summary>
	public class TL_Data_DeliveryRoute : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DeliveryRoute obj = (CALTADEX.Data.DeliveryRoute)Obj;
			Writer.OpenObject();
			if( obj.Vehicle != null )
			{
				Writer.WriteKey( "Vehicle" );
				TypeResolver.GetSerializer( typeof( CALTADEX.Data.VehicleRef ) ).Serialize( obj.Vehicle, Writer, TypeResolver );
			}
			// Weight, Volume1 and Volume2 are written every time, so a route whose values were
			// never set still emits each key with 0.
			Writer.WriteKey( "Weight" );
			Writer.WriteDouble( obj.Weight );
			Writer.WriteKey( "Volume1" );
			Writer.WriteDouble( obj.Volume1 );
			Writer.WriteKey( "Volume2" );
			Writer.WriteDouble( obj.Volume2 );
			if( obj.Orders != null )
			{
				Writer.WriteKey( "Orders" );
				Writer.OpenArray();
				// Both arrays follow the same rule as Polygon.Points: a null list is omitted and
				// an empty list becomes []. Each array resolves its element serializer once.
				CALTADEX.JSON.ISerializer serializer = TypeResolver.GetSerializer( typeof( CALTADEX.Data.RouteOrderLine ) );
				foreach( var item in obj.Orders )
				{
					Writer.WriteArrayElement();
					serializer.Serialize( item, Writer, TypeResolver );
				}
				Writer.CloseArray();
			}
			if( obj.PlannedRoute != null )
			{
				Writer.WriteKey( "PlannedRoute" );
				Writer.OpenArray();
				CALTADEX.JSON.ISerializer serializer = TypeResolver.GetSerializer( typeof( CALTADEX.Data.PlannedRoutePoint ) );
				foreach( var item in obj.PlannedRoute )
				{
					Writer.WriteArrayElement();
					serializer.Serialize( item, Writer, TypeResolver );
				}
				Writer.CloseArray();
			}
			Writer.WriteKey( "Date" );
			Writer.WriteDateTime( obj.Date );
			Writer.WriteKey( "AutoNumber" );
			Writer.WriteInteger( obj.AutoNumber );
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Active" );
			Writer.WriteBool( obj.Active );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DeliveryRoute obj = new CALTADEX.Data.DeliveryRoute();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Vehicle":
						obj.Vehicle = (CALTADEX.Data.VehicleRef)TypeResolver.GetSerializer( typeof( CALTADEX.Data.VehicleRef ) ).Deserialize( Reader, TypeResolver );
						break;
					case "Weight":
						obj.Weight = Reader.GetDouble();
						break;
					case "Volume1":
						obj.Volume1 = Reader.GetDouble();
						break;
					case "Volume2":
						obj.Volume2 = Reader.GetDouble();
						break;
					case "Orders":
						Reader.FindArray();
						if( Reader.FindFirstArrayValue() )
						{
							CALTADEX.JSON.ISerializer serializer = TypeResolver.GetSerializer( typeof( CALTADEX.Data.RouteOrderLine ) );
							do
							{
								// Orders and PlannedRoute are filled with Add on the new route's
								// own collections, so each must already exist after construction.
								// Elements keep the order they have in the JSON.
								obj.Orders.Add( (CALTADEX.Data.RouteOrderLine)serializer.Deserialize( Reader, TypeResolver ) );
							}
							while( Reader.FindNextArrayValue() );
						}
						break;
					case "PlannedRoute":
						Reader.FindArray();
						if( Reader.FindFirstArrayValue() )
						{
							CALTADEX.JSON.ISerializer serializer = TypeResolver.GetSerializer( typeof( CALTADEX.Data.PlannedRoutePoint ) );
							do
							{
								obj.PlannedRoute.Add( (CALTADEX.Data.PlannedRoutePoint)serializer.Deserialize( Reader, TypeResolver ) );
							}
							while( Reader.FindNextArrayValue() );
						}
						break;
					case "Date":
						obj.Date = Reader.GetDateTime();
						break;
					case "AutoNumber":
						obj.AutoNumber = Reader.GetInteger();
						break;
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Active":
						obj.Active = Reader.GetBool();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Serializes the nested PlannedRouteHolder type, which has only a PlannedRoute array. It uses
	/// the same code as DeliveryRoute's PlannedRoute key, so both produce the same array form.
	/// </summary>
	public class TL_Data_DeliveryRoute__PlannedRouteHolder : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DeliveryRoute.PlannedRouteHolder obj = (CALTADEX.Data.DeliveryRoute.PlannedRouteHolder)Obj;
			Writer.OpenObject();
			if( obj.PlannedRoute != null )
			{
				Writer.WriteKey( "PlannedRoute" );
				Writer.OpenArray();
				CALTADEX.JSON.ISerializer serializer = TypeResolver.GetSerializer( typeof( CALTADEX.Data.PlannedRoutePoint ) );
				foreach( var item in obj.PlannedRoute )
				{
					Writer.WriteArrayElement();
					serializer.Serialize( item, Writer, TypeResolver );
				}
				Writer.CloseArray();
			}
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DeliveryRoute.PlannedRouteHolder obj = new CALTADEX.Data.DeliveryRoute.PlannedRouteHolder();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "PlannedRoute":
						// FindArray is called before FindFirstArrayValue, the same order every
						// array case here uses. The loop stops when FindNextArrayValue reports no
						// further value.
						Reader.FindArray();
						if( Reader.FindFirstArrayValue() )
						{
							CALTADEX.JSON.ISerializer serializer = TypeResolver.GetSerializer( typeof( CALTADEX.Data.PlannedRoutePoint ) );
							do
							{
								obj.PlannedRoute.Add( (CALTADEX.Data.PlannedRoutePoint)serializer.Deserialize( Reader, TypeResolver ) );
							}
							while( Reader.FindNextArrayValue() );
						}
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Reference form with Version only, written the same way as DataObj.
	/// </summary>
	public class TL_Data_DataRef : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DataRef obj = (CALTADEX.Data.DataRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.DataRef obj = new CALTADEX.Data.DataRef();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Writes Id and Version only. Active is not part of this reference form, so it is neither
	/// written nor read.
	/// </summary>
	public class TL_Data_GuidDataRef : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.GuidDataRef obj = (CALTADEX.Data.GuidDataRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.GuidDataRef obj = new CALTADEX.Data.GuidDataRef();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Writes the Id and Version form used for EntityRef values. An entity's Name, Active and
	/// IsFolder are not part of it, so a reference read back carries only identity and version.
	/// </summary>
	public class TL_Data_EntityRef : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.EntityRef obj = (CALTADEX.Data.EntityRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.EntityRef obj = new CALTADEX.Data.EntityRef();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Uses the same keys as EntityRef. The ParentRef fields above are declared as EntityRef, so
	/// those serializers look up EntityRef rather than this type.
	/// </summary>
	public class TL_Data_HierarchicalEntityRef : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.HierarchicalEntityRef obj = (CALTADEX.Data.HierarchicalEntityRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.HierarchicalEntityRef obj = new CALTADEX.Data.HierarchicalEntityRef();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
	/// <summary>
	/// Uses the same Id and Version form as the other reference serializers. Any extra keys, such
	/// as a Name written by an entity serializer, are skipped on read.
	/// </summary>
	public class TL_Data_VehicleMarkRef : CALTADEX.JSON.ISerializer
	{
		public void Serialize( object Obj, CALTADEX.JSON.JSONWriter Writer, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.VehicleMarkRef obj = (CALTADEX.Data.VehicleMarkRef)Obj;
			Writer.OpenObject();
			Writer.WriteKey( "Id" );
			Writer.WriteGuid( obj.Id );
			Writer.WriteKey( "Version" );
			Writer.WriteGuid( obj.Version );
			Writer.CloseObject();
		}

		public object Deserialize( CALTADEX.JSON.JSONReader Reader, CALTADEX.JSON.ITypeResolver TypeResolver )
		{
			CALTADEX.Data.VehicleMarkRef obj = new CALTADEX.Data.VehicleMarkRef();
			Reader.FindObject();
			for( string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey() )
			{
				switch( key )
				{
					// As elsewhere, a repeated Id or Version key overwrites the earlier value, and
					// a missing one leaves the constructor's value.
					case "Id":
						obj.Id = Reader.GetGuid();
						break;
					case "Version":
						obj.Version = Reader.GetGuid();
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return obj;
		}
	}
}
