/*
 * Converts storage request and response objects to and from JSON through JSONWriter and
 * JSONReader, with one ISerializer class per type. Serialize casts the object, opens a JSON
 * object, writes each field under its own name and closes it. Deserialize builds a fresh instance
 * and fills it from whatever keys arrive, in any order. Nested types and list elements go back to
 * the ITypeResolver, which supplies their serializers, so these classes reach one another only
 * through it. Fields declared with a base class are wrapped in a one-key object whose key is the
 * resolver's id for the runtime type, which lets the reader choose the matching serializer.
 */
using System;
using System.Text;

namespace CALTADEX.JSON
{
	// CALTADEX.Storage.GetJamAreasResponse+JamAreaData

	public class TL_Storage_GetJamAreasResponse__JamAreaData : ISerializer
	{
		/// <summary>
		/// Obj must be a JamAreaData, or the cast throws InvalidCastException. A reference field
		/// that is null is left out of the output rather than written as a JSON null.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.GetJamAreasResponse.JamAreaData TypedObj = (CALTADEX.Storage.GetJamAreasResponse.JamAreaData)Obj;

			Writer.OpenObject ();

			if ( TypedObj.JamArea != null ) {
				Writer.WriteKey ( @"JamArea" );
				// The serializer registered for the declared JamAreaRef type is used whatever the
				// runtime type is, and no type-id wrapper is written, unlike the Ref fields
				// further down.
				TypeResolver.GetSerializer ( typeof(CALTADEX.Data.JamAreaRef) ).Serialize ( TypedObj.JamArea, Writer, TypeResolver );
			}

			if ( TypedObj.Name != null ) {
				Writer.WriteKey ( @"Name" );
				Writer.WriteString ( TypedObj.Name );
			}

			if ( TypedObj.City != null ) {
				Writer.WriteKey ( @"City" );
				Writer.WriteString ( TypedObj.City );
			}

			Writer.CloseObject ();
		}

		/// <summary>
		/// A key missing from the input leaves its field at the value the constructor gives it.
		/// Keys may arrive in any order because each one is dispatched by the switch.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.GetJamAreasResponse.JamAreaData TypedObj = new CALTADEX.Storage.GetJamAreasResponse.JamAreaData ();

			// GetNextKey returns null once the object has no more keys, and that ends the loop.
			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"JamArea":
					TypedObj.JamArea = (CALTADEX.Data.JamAreaRef)TypeResolver.GetSerializer ( typeof(CALTADEX.Data.JamAreaRef) ).Deserialize ( Reader, TypeResolver );
					break;

				case @"Name":
					TypedObj.Name = Reader.GetString ();
					break;

				case @"City":
					TypedObj.City = Reader.GetString ();
					break;

				default:
					// Skipping the value of an unknown key keeps the reader aligned on the next
					// key, so input with extra fields still parses.
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.DeleteObjectRequest

	public class TL_Storage_DeleteObjectRequest : ISerializer
	{
		/// <summary>
		/// Ref is declared as the base DataRef, so its runtime type decides the wrapper key. For
		/// example, a Ref whose type the resolver maps to id T produces
		/// {"Ref":{"T":{...}},"APIKey":...}.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.DeleteObjectRequest TypedObj = (CALTADEX.Storage.DeleteObjectRequest)Obj;

			Writer.OpenObject ();

			if ( TypedObj.Ref != null ) {
				Writer.WriteKey ( @"Ref" );
				Writer.OpenObject ();
				Type TypeOfRef = TypedObj.Ref.GetType ();
				Writer.WriteKey ( TypeResolver.GetId ( TypeOfRef ) );
				 TypeResolver.GetSerializer ( TypeOfRef ).Serialize ( TypedObj.Ref, Writer, TypeResolver );
				Writer.CloseObject ();
			}

			// APIKey is a Guid value and cannot be null, so it is written with no check.
			Writer.WriteKey ( @"APIKey" );
			Writer.WriteGuid ( TypedObj.APIKey );

			Writer.CloseObject ();
		}

		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.DeleteObjectRequest TypedObj = new CALTADEX.Storage.DeleteObjectRequest ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"Ref":
					Reader.FindObject ();
					string TypeOfRef = Reader.GetNextKey ();
					// The cast throws InvalidCastException if the id resolves to a serializer
					// whose result does not derive from DataRef.
					TypedObj.Ref = (CALTADEX.Data.DataRef)TypeResolver.GetSerializer ( TypeOfRef ).Deserialize ( Reader, TypeResolver );
					// This moves the reader past the end of the wrapper, so the outer GetNextKey
					// continues with the request's next field instead of reading inside the
					// wrapper.
					Reader.SkipCurrentObject ();
					break;

				case @"APIKey":
					TypedObj.APIKey = Reader.GetGuid ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.DeleteObjectResponse

	public class TL_Storage_DeleteObjectResponse : ISerializer
	{
		/// <summary>
		/// When ErrorDescription is null, OpenObject is followed directly by CloseObject, and the
		/// object is written with no keys.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.DeleteObjectResponse TypedObj = (CALTADEX.Storage.DeleteObjectResponse)Obj;

			Writer.OpenObject ();

			if ( TypedObj.ErrorDescription != null ) {
				Writer.WriteKey ( @"ErrorDescription" );
				Writer.WriteString ( TypedObj.ErrorDescription );
			}

			Writer.CloseObject ();
		}

		/// <summary>
		/// Reading an object with no keys returns a response whose ErrorDescription is whatever the
		/// constructor set.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.DeleteObjectResponse TypedObj = new CALTADEX.Storage.DeleteObjectResponse ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"ErrorDescription":
					TypedObj.ErrorDescription = Reader.GetString ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.GetDeliveryOrdersExRequest

	public class TL_Storage_GetDeliveryOrdersExRequest : ISerializer
	{
		/// <summary>
		/// Filter and Sorting are optional nested objects written by their own registered
		/// serializers. Limit, Offset and APIKey are value fields and are always written, zero
		/// included.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.GetDeliveryOrdersExRequest TypedObj = (CALTADEX.Storage.GetDeliveryOrdersExRequest)Obj;

			Writer.OpenObject ();

			if ( TypedObj.Filter != null ) {
				Writer.WriteKey ( @"Filter" );
				TypeResolver.GetSerializer ( typeof(CALTADEX.Data.Filter) ).Serialize ( TypedObj.Filter, Writer, TypeResolver );
			}

			if ( TypedObj.Sorting != null ) {
				Writer.WriteKey ( @"Sorting" );
				TypeResolver.GetSerializer ( typeof(CALTADEX.Data.Sorting) ).Serialize ( TypedObj.Sorting, Writer, TypeResolver );
			}

			Writer.WriteKey ( @"Limit" );
			Writer.WriteInteger ( TypedObj.Limit );

			Writer.WriteKey ( @"Offset" );
			Writer.WriteInteger ( TypedObj.Offset );

			Writer.WriteKey ( @"APIKey" );
			Writer.WriteGuid ( TypedObj.APIKey );

			Writer.CloseObject ();
		}

		/// <summary>
		/// Each nested result comes back as Object and is cast to the declared field type.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.GetDeliveryOrdersExRequest TypedObj = new CALTADEX.Storage.GetDeliveryOrdersExRequest ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"Filter":
					TypedObj.Filter = (CALTADEX.Data.Filter)TypeResolver.GetSerializer ( typeof(CALTADEX.Data.Filter) ).Deserialize ( Reader, TypeResolver );
					break;

				case @"Sorting":
					TypedObj.Sorting = (CALTADEX.Data.Sorting)TypeResolver.GetSerializer ( typeof(CALTADEX.Data.Sorting) ).Deserialize ( Reader, TypeResolver );
					break;

				case @"Limit":
					TypedObj.Limit = Reader.GetInteger ();
					break;

				case @"Offset":
					TypedObj.Offset = Reader.GetInteger ();
					break;

				case @"APIKey":
					TypedObj.APIKey = Reader.GetGuid ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.GetDeliveryOrdersExResponse

	public class TL_Storage_GetDeliveryOrdersExResponse : ISerializer
	{
		/// <summary>
		/// A null Records is omitted. An empty one is still written, as an array with no elements.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.GetDeliveryOrdersExResponse TypedObj = (CALTADEX.Storage.GetDeliveryOrdersExResponse)Obj;

			Writer.OpenObject ();

			if ( TypedObj.Records != null ) {
				Writer.WriteKey ( @"Records" );
				Writer.OpenArray ();

				// The element serializer is looked up once before the loop, because every element
				// is written as the declared DeliveryOrderData with no per-element type wrapper.
				ISerializer ElementSerializer_1 = TypeResolver.GetSerializer ( typeof(CALTADEX.Storage.GetDeliveryOrdersExResponse.DeliveryOrderData) );
				foreach ( CALTADEX.Storage.GetDeliveryOrdersExResponse.DeliveryOrderData Element_1 in TypedObj.Records ) {
					// WriteArrayElement is called before every element, the first one included.
					Writer.WriteArrayElement ();
					ElementSerializer_1.Serialize ( Element_1, Writer, TypeResolver );
				}

				Writer.CloseArray ();
			}

			if ( TypedObj.ErrorDescription != null ) {
				Writer.WriteKey ( @"ErrorDescription" );
				Writer.WriteString ( TypedObj.ErrorDescription );
			}

			Writer.CloseObject ();
		}

		/// <summary>
		/// Records is filled by Add rather than assigned, so this relies on the constructor having
		/// created the list. A null list would throw NullReferenceException at the first element.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.GetDeliveryOrdersExResponse TypedObj = new CALTADEX.Storage.GetDeliveryOrdersExResponse ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"Records":
					Reader.FindArray ();

					// For an empty array FindFirstArrayValue is false, and Records is left as
					// constructed. For a three-element array, the first element is read, then
					// FindNextArrayValue returns true twice and then false, giving three Adds.
					if ( Reader.FindFirstArrayValue() ) {
						ISerializer ElementSerializer_1 = TypeResolver.GetSerializer ( typeof(CALTADEX.Storage.GetDeliveryOrdersExResponse.DeliveryOrderData) );

						do {
							// Because elements are appended, a Records key that occurs twice in
							// the input puts the elements of both arrays into the same list.
							TypedObj.Records.Add ( (CALTADEX.Storage.GetDeliveryOrdersExResponse.DeliveryOrderData)ElementSerializer_1.Deserialize ( Reader, TypeResolver ) );
						}
						while ( Reader.FindNextArrayValue() );
					}

					break;

				case @"ErrorDescription":
					TypedObj.ErrorDescription = Reader.GetString ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.GetDeliveryOrdersExResponse+DeliveryOrderData

	public class TL_Storage_GetDeliveryOrdersExResponse__DeliveryOrderData : ISerializer
	{
		/// <summary>
		/// Reference fields (GeoPoints, the order ref and strings) are written only when non-null.
		/// Dates, numbers and enums are value fields and are always written.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.GetDeliveryOrdersExResponse.DeliveryOrderData TypedObj = (CALTADEX.Storage.GetDeliveryOrdersExResponse.DeliveryOrderData)Obj;

			Writer.OpenObject ();

			if ( TypedObj.SRCLoc != null ) {
				Writer.WriteKey ( @"SRCLoc" );
				// SRCLoc and DSTLoc both use the GeoPoint serializer, which is fetched from the
				// resolver again for each field.
				TypeResolver.GetSerializer ( typeof(CALTADEX.Data.GeoPoint) ).Serialize ( TypedObj.SRCLoc, Writer, TypeResolver );
			}

			if ( TypedObj.DSTLoc != null ) {
				Writer.WriteKey ( @"DSTLoc" );
				TypeResolver.GetSerializer ( typeof(CALTADEX.Data.GeoPoint) ).Serialize ( TypedObj.DSTLoc, Writer, TypeResolver );
			}

			if ( TypedObj.DeliveryOrder != null ) {
				Writer.WriteKey ( @"DeliveryOrder" );
				TypeResolver.GetSerializer ( typeof(CALTADEX.Data.DeliveryOrderExRef) ).Serialize ( TypedObj.DeliveryOrder, Writer, TypeResolver );
			}

			Writer.WriteKey ( @"Date" );
			// Date and every start/end date and time field below are DateTime values written with
			// WriteDateTime.
			Writer.WriteDateTime ( TypedObj.Date );

			Writer.WriteKey ( @"AutoNumber" );
			Writer.WriteInteger ( TypedObj.AutoNumber );

			if ( TypedObj.ExternalId != null ) {
				Writer.WriteKey ( @"ExternalId" );
				Writer.WriteString ( TypedObj.ExternalId );
			}

			Writer.WriteKey ( @"State" );
			Writer.WriteString ( TypeResolver.GetEnumName ( typeof(CALTADEX.Data.DeliveryOrderState), TypedObj.State ) );

			Writer.WriteKey ( @"GeoState" );
			Writer.WriteString ( TypeResolver.GetEnumName ( typeof(CALTADEX.Data.DeliveryOrderGeoState), TypedObj.GeoState ) );

			Writer.WriteKey ( @"Weight" );
			// Weight, Volume1 and Volume2 are doubles and are always present in the output.
			Writer.WriteDouble ( TypedObj.Weight );

			Writer.WriteKey ( @"Volume1" );
			Writer.WriteDouble ( TypedObj.Volume1 );

			Writer.WriteKey ( @"Volume2" );
			Writer.WriteDouble ( TypedObj.Volume2 );

			if ( TypedObj.SRCCustomer != null ) {
				Writer.WriteKey ( @"SRCCustomer" );
				Writer.WriteString ( TypedObj.SRCCustomer );
			}

			if ( TypedObj.SRCPoint != null ) {
				Writer.WriteKey ( @"SRCPoint" );
				Writer.WriteString ( TypedObj.SRCPoint );
			}

			if ( TypedObj.SRCAdr != null ) {
				Writer.WriteKey ( @"SRCAdr" );
				Writer.WriteString ( TypedObj.SRCAdr );
			}

			Writer.WriteKey ( @"SRCStartDate" );
			Writer.WriteDateTime ( TypedObj.SRCStartDate );

			Writer.WriteKey ( @"SRCEndDate" );
			Writer.WriteDateTime ( TypedObj.SRCEndDate );

			Writer.WriteKey ( @"SRCStartTime" );
			Writer.WriteDateTime ( TypedObj.SRCStartTime );

			Writer.WriteKey ( @"SRCEndTime" );
			Writer.WriteDateTime ( TypedObj.SRCEndTime );

			if ( TypedObj.DSTCustomer != null ) {
				Writer.WriteKey ( @"DSTCustomer" );
				Writer.WriteString ( TypedObj.DSTCustomer );
			}

			if ( TypedObj.DSTPoint != null ) {
				Writer.WriteKey ( @"DSTPoint" );
				Writer.WriteString ( TypedObj.DSTPoint );
			}

			if ( TypedObj.DSTAdr != null ) {
				Writer.WriteKey ( @"DSTAdr" );
				Writer.WriteString ( TypedObj.DSTAdr );
			}

			Writer.WriteKey ( @"DSTStartDate" );
			Writer.WriteDateTime ( TypedObj.DSTStartDate );

			Writer.WriteKey ( @"DSTEndDate" );
			Writer.WriteDateTime ( TypedObj.DSTEndDate );

			Writer.WriteKey ( @"DSTStartTime" );
			Writer.WriteDateTime ( TypedObj.DSTStartTime );

			Writer.WriteKey ( @"DSTEndTime" );
			Writer.WriteDateTime ( TypedObj.DSTEndTime );

			Writer.CloseObject ();
		}

		/// <summary>
		/// Every key that Serialize can write has a case here, so a round trip through this class
		/// restores each field that was sent.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.GetDeliveryOrdersExResponse.DeliveryOrderData TypedObj = new CALTADEX.Storage.GetDeliveryOrdersExResponse.DeliveryOrderData ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"SRCLoc":
					TypedObj.SRCLoc = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer ( typeof(CALTADEX.Data.GeoPoint) ).Deserialize ( Reader, TypeResolver );
					break;

				case @"DSTLoc":
					TypedObj.DSTLoc = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer ( typeof(CALTADEX.Data.GeoPoint) ).Deserialize ( Reader, TypeResolver );
					break;

				case @"DeliveryOrder":
					TypedObj.DeliveryOrder = (CALTADEX.Data.DeliveryOrderExRef)TypeResolver.GetSerializer ( typeof(CALTADEX.Data.DeliveryOrderExRef) ).Deserialize ( Reader, TypeResolver );
					break;

				case @"Date":
					TypedObj.Date = Reader.GetDateTime ();
					break;

				case @"AutoNumber":
					TypedObj.AutoNumber = Reader.GetInteger ();
					break;

				case @"ExternalId":
					TypedObj.ExternalId = Reader.GetString ();
					break;

				case @"State":
					// The name is read as a string first, and the resolver's Object result is then
					// cast to the enum type.
					TypedObj.State = (CALTADEX.Data.DeliveryOrderState)TypeResolver.GetEnumValue ( typeof(CALTADEX.Data.DeliveryOrderState), Reader.GetString () );
					break;

				case @"GeoState":
					TypedObj.GeoState = (CALTADEX.Data.DeliveryOrderGeoState)TypeResolver.GetEnumValue ( typeof(CALTADEX.Data.DeliveryOrderGeoState), Reader.GetString () );
					break;

				case @"Weight":
					TypedObj.Weight = Reader.GetDouble ();
					break;

				case @"Volume1":
					TypedObj.Volume1 = Reader.GetDouble ();
					break;

				case @"Volume2":
					TypedObj.Volume2 = Reader.GetDouble ();
					break;

				case @"SRCCustomer":
					TypedObj.SRCCustomer = Reader.GetString ();
					break;

				case @"SRCPoint":
					TypedObj.SRCPoint = Reader.GetString ();
					break;

				case @"SRCAdr":
					TypedObj.SRCAdr = Reader.GetString ();
					break;

				case @"SRCStartDate":
					TypedObj.SRCStartDate = Reader.GetDateTime ();
					break;

				case @"SRCEndDate":
					TypedObj.SRCEndDate = Reader.GetDateTime ();
					break;

				case @"SRCStartTime":
					TypedObj.SRCStartTime = Reader.GetDateTime ();
					break;

				case @"SRCEndTime":
					TypedObj.SRCEndTime = Reader.GetDateTime ();
					break;

				case @"DSTCustomer":
					TypedObj.DSTCustomer = Reader.GetString ();
					break;

				case @"DSTPoint":
					TypedObj.DSTPoint = Reader.GetString ();
					break;

				case @"DSTAdr":
					TypedObj.DSTAdr = Reader.GetString ();
					break;

				case @"DSTStartDate":
					TypedObj.DSTStartDate = Reader.GetDateTime ();
					break;

				case @"DSTEndDate":
					TypedObj.DSTEndDate = Reader.GetDateTime ();
					break;

				case @"DSTStartTime":
					TypedObj.DSTStartTime = Reader.GetDateTime ();
					break;

				case @"DSTEndTime":
					TypedObj.DSTEndTime = Reader.GetDateTime ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.LoadObjectsRequest

	public class TL_Storage_LoadObjectsRequest : ISerializer
	{
		/// <summary>
		/// Refs is declared as a collection of the base DataRef, so each element gets its own
		/// type-id wrapper. A list holding refs of types mapped to ids A and B is written as
		/// [{"A":{...}},{"B":{...}}].
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.LoadObjectsRequest TypedObj = (CALTADEX.Storage.LoadObjectsRequest)Obj;

			Writer.OpenObject ();

			if ( TypedObj.Refs != null ) {
				Writer.WriteKey ( @"Refs" );
				Writer.OpenArray ();

				CALTADEX.Data.DataRef ElementValue_1;
				Type TypeOfElement_1;
				foreach ( CALTADEX.Data.DataRef Element_1 in TypedObj.Refs ) {
					ElementValue_1 = (CALTADEX.Data.DataRef) Element_1;
					Writer.WriteArrayElement ();
					Writer.OpenObject ();
					// The type and serializer are looked up per element, unlike the Records list,
					// because elements of one list may have different runtime types.
					TypeOfElement_1 = ElementValue_1.GetType ();
					Writer.WriteKey ( TypeResolver.GetId ( TypeOfElement_1 ) );
					 TypeResolver.GetSerializer ( TypeOfElement_1 ).Serialize ( ElementValue_1, Writer, TypeResolver );
					Writer.CloseObject ();
				}

				Writer.CloseArray ();
			}

			Writer.WriteKey ( @"APIKey" );
			Writer.WriteGuid ( TypedObj.APIKey );

			Writer.CloseObject ();
		}

		/// <summary>
		/// Refs is appended to, so the constructor must have created the list. A missing Refs key
		/// leaves it as constructed.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.LoadObjectsRequest TypedObj = new CALTADEX.Storage.LoadObjectsRequest ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"Refs":
					Reader.FindArray ();

					if ( Reader.FindFirstArrayValue() ) {
						do {
							// Each array element is a wrapper object whose only expected key is
							// the type id. Its value is read by the serializer found for that id.
							Reader.FindObject ();
							string TypeOfRefs = Reader.GetNextKey ();
							TypedObj.Refs.Add ( (CALTADEX.Data.DataRef)TypeResolver.GetSerializer ( TypeOfRefs ).Deserialize ( Reader, TypeResolver ) );
							// The wrapper is closed before FindNextArrayValue, so the array cursor
							// moves on from the end of this element.
							Reader.SkipCurrentObject ();
						}
						while ( Reader.FindNextArrayValue() );
					}

					break;

				case @"APIKey":
					TypedObj.APIKey = Reader.GetGuid ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.LoadObjectsResponse

	public class TL_Storage_LoadObjectsResponse : ISerializer
	{
		/// <summary>
		/// This is the same per-element wrapping as LoadObjectsRequest, applied to DataObj values,
		/// followed by the optional ErrorDescription.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.LoadObjectsResponse TypedObj = (CALTADEX.Storage.LoadObjectsResponse)Obj;

			Writer.OpenObject ();

			if ( TypedObj.Objects != null ) {
				Writer.WriteKey ( @"Objects" );
				Writer.OpenArray ();

				CALTADEX.Data.DataObj ElementValue_1;
				Type TypeOfElement_1;
				foreach ( CALTADEX.Data.DataObj Element_1 in TypedObj.Objects ) {
					ElementValue_1 = (CALTADEX.Data.DataObj) Element_1;
					Writer.WriteArrayElement ();
					Writer.OpenObject ();
					TypeOfElement_1 = ElementValue_1.GetType ();
					Writer.WriteKey ( TypeResolver.GetId ( TypeOfElement_1 ) );
					 TypeResolver.GetSerializer ( TypeOfElement_1 ).Serialize ( ElementValue_1, Writer, TypeResolver );
					Writer.CloseObject ();
				}

				Writer.CloseArray ();
			}

			if ( TypedObj.ErrorDescription != null ) {
				Writer.WriteKey ( @"ErrorDescription" );
				Writer.WriteString ( TypedObj.ErrorDescription );
			}

			Writer.CloseObject ();
		}

		/// <summary>
		/// Objects is appended to, so it must exist after construction. An empty array adds
		/// nothing.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.LoadObjectsResponse TypedObj = new CALTADEX.Storage.LoadObjectsResponse ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"Objects":
					Reader.FindArray ();

					if ( Reader.FindFirstArrayValue() ) {
						do {
							Reader.FindObject ();
							string TypeOfObjects = Reader.GetNextKey ();
							// The cast requires the resolved serializer to return something
							// derived from DataObj, or InvalidCastException is thrown.
							TypedObj.Objects.Add ( (CALTADEX.Data.DataObj)TypeResolver.GetSerializer ( TypeOfObjects ).Deserialize ( Reader, TypeResolver ) );
							Reader.SkipCurrentObject ();
						}
						while ( Reader.FindNextArrayValue() );
					}

					break;

				case @"ErrorDescription":
					TypedObj.ErrorDescription = Reader.GetString ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.GetFolderByElementRequest

	public class TL_Storage_GetFolderByElementRequest : ISerializer
	{
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.GetFolderByElementRequest TypedObj = (CALTADEX.Storage.GetFolderByElementRequest)Obj;

			Writer.OpenObject ();

			if ( TypedObj.Element != null ) {
				Writer.WriteKey ( @"Element" );
				Writer.OpenObject ();
				Type TypeOfElement = TypedObj.Element.GetType ();
				Writer.WriteKey ( TypeResolver.GetId ( TypeOfElement ) );
				 TypeResolver.GetSerializer ( TypeOfElement ).Serialize ( TypedObj.Element, Writer, TypeResolver );
				Writer.CloseObject ();
			}

			Writer.WriteKey ( @"FoldersOnly" );
			Writer.WriteBool ( TypedObj.FoldersOnly );

			Writer.WriteKey ( @"APIKey" );
			Writer.WriteGuid ( TypedObj.APIKey );

			Writer.CloseObject ();
		}

		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.GetFolderByElementRequest TypedObj = new CALTADEX.Storage.GetFolderByElementRequest ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				// This unpacks the wrapper in three steps: enter the object, read the type id as a
				// key, deserialize with the matching serializer, then leave the wrapper.
				case @"Element":
					Reader.FindObject ();
					string TypeOfElement = Reader.GetNextKey ();
					TypedObj.Element = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer ( TypeOfElement ).Deserialize ( Reader, TypeResolver );
					Reader.SkipCurrentObject ();
					break;

				case @"FoldersOnly":
					TypedObj.FoldersOnly = Reader.GetBool ();
					break;

				case @"APIKey":
					TypedObj.APIKey = Reader.GetGuid ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.GetFolderByElementResponse

	public class TL_Storage_GetFolderByElementResponse : ISerializer
	{
		/// <summary>
		/// Parents and Elements are two independent lists of base EntityRef values. Each element
		/// carries its own type-id wrapper, in the order the collection enumerates.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.GetFolderByElementResponse TypedObj = (CALTADEX.Storage.GetFolderByElementResponse)Obj;

			Writer.OpenObject ();

			if ( TypedObj.Parents != null ) {
				Writer.WriteKey ( @"Parents" );
				Writer.OpenArray ();

				CALTADEX.Data.EntityRef ElementValue_1;
				Type TypeOfElement_1;
				foreach ( CALTADEX.Data.EntityRef Element_1 in TypedObj.Parents ) {
					ElementValue_1 = (CALTADEX.Data.EntityRef) Element_1;
					Writer.WriteArrayElement ();
					Writer.OpenObject ();
					TypeOfElement_1 = ElementValue_1.GetType ();
					Writer.WriteKey ( TypeResolver.GetId ( TypeOfElement_1 ) );
					 TypeResolver.GetSerializer ( TypeOfElement_1 ).Serialize ( ElementValue_1, Writer, TypeResolver );
					Writer.CloseObject ();
				}

				Writer.CloseArray ();
			}

			if ( TypedObj.Elements != null ) {
				Writer.WriteKey ( @"Elements" );
				Writer.OpenArray ();

				CALTADEX.Data.EntityRef ElementValue_1;
				Type TypeOfElement_1;
				foreach ( CALTADEX.Data.EntityRef Element_1 in TypedObj.Elements ) {
					ElementValue_1 = (CALTADEX.Data.EntityRef) Element_1;
					Writer.WriteArrayElement ();
					Writer.OpenObject ();
					TypeOfElement_1 = ElementValue_1.GetType ();
					Writer.WriteKey ( TypeResolver.GetId ( TypeOfElement_1 ) );
					 TypeResolver.GetSerializer ( TypeOfElement_1 ).Serialize ( ElementValue_1, Writer, TypeResolver );
					Writer.CloseObject ();
				}

				Writer.CloseArray ();
			}

			if ( TypedObj.ErrorDescription != null ) {
				Writer.WriteKey ( @"ErrorDescription" );
				Writer.WriteString ( TypedObj.ErrorDescription );
			}

			Writer.CloseObject ();
		}

		/// <summary>
		/// Both lists are filled by Add, so each must already exist after construction. Duplicated
		/// keys append to the same list.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.GetFolderByElementResponse TypedObj = new CALTADEX.Storage.GetFolderByElementResponse ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"Parents":
					Reader.FindArray ();

					if ( Reader.FindFirstArrayValue() ) {
						do {
							Reader.FindObject ();
							string TypeOfParents = Reader.GetNextKey ();
							TypedObj.Parents.Add ( (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer ( TypeOfParents ).Deserialize ( Reader, TypeResolver ) );
							Reader.SkipCurrentObject ();
						}
						while ( Reader.FindNextArrayValue() );
					}

					break;

				case @"Elements":
					Reader.FindArray ();

					if ( Reader.FindFirstArrayValue() ) {
						do {
							Reader.FindObject ();
							string TypeOfElements = Reader.GetNextKey ();
							TypedObj.Elements.Add ( (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer ( TypeOfElements ).Deserialize ( Reader, TypeResolver ) );
							Reader.SkipCurrentObject ();
						}
						while ( Reader.FindNextArrayValue() );
					}

					break;

				case @"ErrorDescription":
					TypedObj.ErrorDescription = Reader.GetString ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.SetVehicleState

	public class TL_Storage_SetVehicleState : ISerializer
	{
		/// <summary>
		/// Vehicle uses the VehicleRef serializer directly with no type-id wrapper. State is
		/// written as the name the resolver returns for the VehicleState value.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.SetVehicleState TypedObj = (CALTADEX.Storage.SetVehicleState)Obj;

			Writer.OpenObject ();

			if ( TypedObj.Vehicle != null ) {
				Writer.WriteKey ( @"Vehicle" );
				TypeResolver.GetSerializer ( typeof(CALTADEX.Data.VehicleRef) ).Serialize ( TypedObj.Vehicle, Writer, TypeResolver );
			}

			Writer.WriteKey ( @"State" );
			Writer.WriteString ( TypeResolver.GetEnumName ( typeof(CALTADEX.Data.VehicleState), TypedObj.State ) );

			Writer.WriteKey ( @"APIKey" );
			Writer.WriteGuid ( TypedObj.APIKey );

			Writer.CloseObject ();
		}

		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.SetVehicleState TypedObj = new CALTADEX.Storage.SetVehicleState ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"Vehicle":
					TypedObj.Vehicle = (CALTADEX.Data.VehicleRef)TypeResolver.GetSerializer ( typeof(CALTADEX.Data.VehicleRef) ).Deserialize ( Reader, TypeResolver );
					break;

				case @"State":
					TypedObj.State = (CALTADEX.Data.VehicleState)TypeResolver.GetEnumValue ( typeof(CALTADEX.Data.VehicleState), Reader.GetString () );
					break;

				case @"APIKey":
					TypedObj.APIKey = Reader.GetGuid ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

	// CALTADEX.Storage.SetVehicleStateResponse

	public class TL_Storage_SetVehicleStateResponse : ISerializer
	{
		/// <summary>
		/// This has the same shape as DeleteObjectResponse: a single optional ErrorDescription,
		/// with an object holding no keys when it is null.
		/// </summary>
		public void Serialize ( Object Obj, JSONWriter Writer, ITypeResolver TypeResolver )
		{
		    CALTADEX.Storage.SetVehicleStateResponse TypedObj = (CALTADEX.Storage.SetVehicleStateResponse)Obj;

			Writer.OpenObject ();

			if ( TypedObj.ErrorDescription != null ) {
				Writer.WriteKey ( @"ErrorDescription" );
				Writer.WriteString ( TypedObj.ErrorDescription );
			}

			Writer.CloseObject ();
		}

		/// <summary>
		/// Any key other than ErrorDescription is skipped, so a response carrying extra fields
		/// still yields an object with only ErrorDescription set.
		/// </summary>
		public Object Deserialize ( JSONReader Reader, ITypeResolver TypeResolver )
		{
			CALTADEX.Storage.SetVehicleStateResponse TypedObj = new CALTADEX.Storage.SetVehicleStateResponse ();

			Reader.FindObject ();

			for ( string Key; (Key = Reader.GetNextKey()) != null; ) {
				switch ( Key ) {

				case @"ErrorDescription":
					TypedObj.ErrorDescription = Reader.GetString ();
					break;

				default:
					Reader.SkipValue ();
					break;
				}
			}

			return TypedObj;
		}
	}

}
