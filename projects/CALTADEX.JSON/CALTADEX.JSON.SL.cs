/*
 * Converts routing and storage request and response objects to and from JSON, with one ISerializer
 * class per message type, each holding a matching Serialize and Deserialize pair. Serialize casts
 * the incoming object, writes its fields as keys of one JSON object, and hands nested values to
 * whatever serializer the shared ITypeResolver returns for their type. Deserialize builds a fresh
 * instance, then walks the object's keys in any order, assigning recognized ones and skipping the
 * rest, so absent keys keep the values the constructor set. Fields declared as EntityRef are
 * written inside a one-key wrapper object whose key is the resolver's type id, which lets the
 * reader pick the concrete subtype's serializer before reading the value.
 */
#pragma warning disable 109

using CALTADEX.JSON;
using System;


namespace CALTADEX.JSON
{
	#region Types
	
	/// <summary>
	/// Writes and reads a route request: a foot-route flag, a start time, an optional nested route,
	/// and the API key taken from the RouterRequest base type.
	/// </summary>
	public class TL_Router_GetRouteRequest : ISerializer
	{
		/// <summary>
		/// Obj must be a GetRouteRequest, or the cast below throws InvalidCastException before
		/// anything is written.
		/// </summary>
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Router.GetRouteRequest Value = (CALTADEX.Router.GetRouteRequest)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			Writer.WriteKey("FootRoute");
			// FootRoute and StartTime are value types and are written on every call; only Route, a
			// reference, can be left out.
			Writer.WriteBool(Value.FootRoute);
			Writer.WriteKey("StartTime");
			Writer.WriteDateTime(Value.StartTime);
			// A null Route is omitted rather than written as a JSON null, so the reader's Route
			// case only ever sees an object from this writer.
			if (Value.Route != null)
			{
				Writer.WriteKey("Route");
				// The serializer is chosen by the declared Route type, not by
				// Value.Route.GetType(), and no type id is written, so the reader likewise uses
				// the Route serializer.
				TypeResolver.GetSerializer(typeof(CALTADEX.Router.Route)).Serialize(Value.Route, Writer, TypeResolver);
			}
			Writer.WriteKey("APIKey");
			// APIKey is written and read through the RouterRequest cast on both sides, so the same
			// base property round-trips.
			Writer.WriteGuid(((CALTADEX.Router.RouterRequest)Value).APIKey);
			Writer.CloseObject();
		}
		
		/// <summary>
		/// The key loop ends when GetNextKey returns null; keys may arrive in any order, and a key
		/// seen twice is assigned again, the last one winning.
		/// </summary>
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Router.GetRouteRequest Value = new CALTADEX.Router.GetRouteRequest();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "FootRoute": Value.FootRoute = Reader.GetBool(); break;
					case "StartTime": Value.StartTime = Reader.GetDateTime(); break;
					// Deserialize returns Object, hence the cast; the same resolver is passed down
					// so any types nested inside Route are read by their own registered
					// serializers.
					case "Route": Value.Route = (CALTADEX.Router.Route)TypeResolver.GetSerializer(typeof(CALTADEX.Router.Route)).Deserialize(Reader, TypeResolver); break;
					case "APIKey": ((CALTADEX.Router.RouterRequest)Value).APIKey = Reader.GetGuid(); break;
					// Unknown keys are consumed with SkipValue, so payloads carrying extra fields
					// still parse and the loop stays aligned on the next key.
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Response to a route request, carrying the resulting route, start and completion times, raw
	/// string lines and the shared error text.
	/// </summary>
	public class TL_Router_GetRouteResponse : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Router.GetRouteResponse Value = (CALTADEX.Router.GetRouteResponse)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (Value.Route != null)
			{
				Writer.WriteKey("Route");
				TypeResolver.GetSerializer(typeof(CALTADEX.Router.Route)).Serialize(Value.Route, Writer, TypeResolver);
			}
			Writer.WriteKey("Started");
			Writer.WriteDateTime(Value.Started);
			Writer.WriteKey("Completed");
			Writer.WriteDateTime(Value.Completed);
			// Raw is written as a JSON array of strings; a null list is left out while an empty
			// list becomes [], yet after reading both cases leave the constructor's Raw untouched.
			if (Value.Raw != null)
			{
				Writer.WriteKey("Raw");
				Writer.OpenArray();
				foreach (String RawVal in Value.Raw)
				{
					// WriteArrayElement is called before each element, the first included, so the
					// writer decides where separators go.
					Writer.WriteArrayElement();
					Writer.WriteString(RawVal);
				}
				Writer.CloseArray();
			}
			// ErrorDescription belongs to the CommunicationResponse base type and is written only
			// when set, so a response without an error carries no error key.
			if (((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription != null)
			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription);
			}
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Router.GetRouteResponse Value = new CALTADEX.Router.GetRouteResponse();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "Route": Value.Route = (CALTADEX.Router.Route)TypeResolver.GetSerializer(typeof(CALTADEX.Router.Route)).Deserialize(Reader, TypeResolver); break;
					case "Started": Value.Started = Reader.GetDateTime(); break;
					case "Completed": Value.Completed = Reader.GetDateTime(); break;
					// Strings are appended to the existing Raw list rather than assigned, so Raw
					// must be non-null after construction or Add throws NullReferenceException; a
					// second Raw key would add to the first one's items.
					case "Raw":
						Reader.FindArray();
						// FindFirstArrayValue returns false for an empty array, which skips the
						// do-while; otherwise one string is read per element until
						// FindNextArrayValue reports no more.
						if (Reader.FindFirstArrayValue())
						{
							do
							{
								Value.Raw.Add(Reader.GetString());
							}
							while (Reader.FindNextArrayValue());
						}
						break;
					case "ErrorDescription": ((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription = Reader.GetString(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Base storage request holding only the API key; the derived storage request serializers below
	/// write the same APIKey key through a cast to this type.
	/// </summary>
	public class TL_Storage_StorageRequest : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.StorageRequest Value = (CALTADEX.Storage.StorageRequest)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			Writer.WriteKey("APIKey");
			// Guid is a value type, so the APIKey key appears in the output even when the property
			// was never set.
			Writer.WriteGuid(Value.APIKey);
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.StorageRequest Value = new CALTADEX.Storage.StorageRequest();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "APIKey": Value.APIKey = Reader.GetGuid(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Order-generation request: an optional external id, consignor name, address and location, a
	/// date, and a bounding box given by two GeoPoint corners.
	/// </summary>
	public class TL_Storage_GenerateOrderRequest : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.GenerateOrderRequest Value = (CALTADEX.Storage.GenerateOrderRequest)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (Value.ExternalId != null)
			{
				Writer.WriteKey("ExternalId");
				Writer.WriteString(Value.ExternalId);
			}
			Writer.WriteKey("Date");
			Writer.WriteDateTime(Value.Date);
			// ConsignorLocation, TopLeft and BottomRight all go through the GeoPoint serializer by
			// declared type, and each is omitted on its own when null, so a box may be sent with
			// one corner missing.
			if (Value.ConsignorLocation != null)
			{
				Writer.WriteKey("ConsignorLocation");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(Value.ConsignorLocation, Writer, TypeResolver);
			}
			if (Value.Consignor != null)
			{
				Writer.WriteKey("Consignor");
				Writer.WriteString(Value.Consignor);
			}
			if (Value.ConsignorAddress != null)
			{
				Writer.WriteKey("ConsignorAddress");
				Writer.WriteString(Value.ConsignorAddress);
			}
			if (Value.TopLeft != null)
			{
				Writer.WriteKey("TopLeft");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(Value.TopLeft, Writer, TypeResolver);
			}
			if (Value.BottomRight != null)
			{
				Writer.WriteKey("BottomRight");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(Value.BottomRight, Writer, TypeResolver);
			}
			Writer.WriteKey("APIKey");
			// The base APIKey is written after all derived fields; the key-driven reader does not
			// depend on that order.
			Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)Value).APIKey);
			Writer.CloseObject();
		}
		
		/// <summary>
		/// Any field absent from the input, Date included, keeps whatever the constructor assigned;
		/// a missing key raises no error.
		/// </summary>
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.GenerateOrderRequest Value = new CALTADEX.Storage.GenerateOrderRequest();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "ExternalId": Value.ExternalId = Reader.GetString(); break;
					case "Date": Value.Date = Reader.GetDateTime(); break;
					case "ConsignorLocation": Value.ConsignorLocation = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver); break;
					case "Consignor": Value.Consignor = Reader.GetString(); break;
					case "ConsignorAddress": Value.ConsignorAddress = Reader.GetString(); break;
					case "TopLeft": Value.TopLeft = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver); break;
					case "BottomRight": Value.BottomRight = (CALTADEX.Data.GeoPoint)TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver); break;
					case "APIKey": ((CALTADEX.Storage.StorageRequest)Value).APIKey = Reader.GetGuid(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Bare storage response carrying only the optional error text; when ErrorDescription is null
	/// the output is an empty object.
	/// </summary>
	public class TL_Storage_StorageResponse : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.StorageResponse Value = (CALTADEX.Storage.StorageResponse)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription != null)
			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription);
			}
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.StorageResponse Value = new CALTADEX.Storage.StorageResponse();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "ErrorDescription": ((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription = Reader.GetString(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Response to order generation, carrying an optional reference to the created order and the
	/// error text.
	/// </summary>
	public class TL_Storage_GenerateOrderResponse : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.GenerateOrderResponse Value = (CALTADEX.Storage.GenerateOrderResponse)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (Value.Order != null)
			{
				Writer.WriteKey("Order");
				// Order is written with the DeliveryOrderExRef serializer chosen by declared type
				// and without a type-id wrapper, unlike the EntityRef fields further down.
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef)).Serialize(Value.Order, Writer, TypeResolver);
			}
			if (((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription != null)
			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription);
			}
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.GenerateOrderResponse Value = new CALTADEX.Storage.GenerateOrderResponse();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "Order": Value.Order = (CALTADEX.Data.DeliveryOrderExRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef)).Deserialize(Reader, TypeResolver); break;
					case "ErrorDescription": ((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription = Reader.GetString(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Request for the elements under a parent; Parent is an EntityRef written with its type id so
	/// the receiver can restore its concrete subtype.
	/// </summary>
	public class TL_Storage_GetElementsRequest : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.GetElementsRequest Value = (CALTADEX.Storage.GetElementsRequest)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (Value.Parent != null)
			{
				Writer.WriteKey("Parent");
				// Parent is wrapped in its own object whose only key is the type id, e.g. a Parent
				// of runtime type T with id "t" becomes "Parent": {"t": {...T's fields...}}.
				Writer.OpenObject();
				// GetType gives the runtime type, so both the id and the serializer match the
				// actual subclass rather than EntityRef.
				Type Type = Value.Parent.GetType();
				Writer.WriteKey(TypeResolver.GetId(Type));
				TypeResolver.GetSerializer(Type).Serialize(Value.Parent, Writer, TypeResolver);
				Writer.CloseObject();
			}
			Writer.WriteKey("APIKey");
			Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)Value).APIKey);
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.GetElementsRequest Value = new CALTADEX.Storage.GetElementsRequest();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "Parent":
						// Reading mirrors the wrapper: enter the wrapper object, take its first
						// key as the type id, and let the serializer registered for that id read
						// the value after it.
						Reader.FindObject();
						string Parent_TypeId = Reader.GetNextKey();
						// The result is cast to EntityRef, so an id that resolves to a type
						// outside that hierarchy throws InvalidCastException here.
						Value.Parent = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(Parent_TypeId).Deserialize(Reader, TypeResolver);
						// After the inner value is read the reader is still inside the wrapper;
						// SkipCurrentObject moves past the rest of it so the outer loop's
						// GetNextKey reads the request's next key.
						Reader.SkipCurrentObject();
						break;
					case "APIKey": ((CALTADEX.Storage.StorageRequest)Value).APIKey = Reader.GetGuid(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Response listing element references, each written with its own type-id wrapper so a list
	/// mixing EntityRef subtypes keeps each item's type.
	/// </summary>
	public class TL_Storage_GetElementsResponse : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.GetElementsResponse Value = (CALTADEX.Storage.GetElementsResponse)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (Value.Refs != null)
			{
				Writer.WriteKey("Refs");
				Writer.OpenArray();
				foreach (CALTADEX.Data.EntityRef RefsVal in Value.Refs)
				{
					Writer.WriteArrayElement();
					// Each array item is a one-key object of the form {"id": {...}}; a null item
					// would throw NullReferenceException at GetType, so Refs must hold no nulls.
					Writer.OpenObject();
					Type RefsVal_Type = RefsVal.GetType();
					Writer.WriteKey(TypeResolver.GetId(RefsVal_Type));
					TypeResolver.GetSerializer(RefsVal_Type).Serialize(RefsVal, Writer, TypeResolver);
					Writer.CloseObject();
				}
				Writer.CloseArray();
			}
			if (((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription != null)
			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription);
			}
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.GetElementsResponse Value = new CALTADEX.Storage.GetElementsResponse();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "Refs":
						Reader.FindArray();
						if (Reader.FindFirstArrayValue())
						{
							do
							{
								// Each element repeats the Parent pattern from the request: open
								// the wrapper, read the type-id key, deserialize, then skip the
								// wrapper's remainder before moving to the next element.
								Reader.FindObject();
								string RefsVal_TypeId = Reader.GetNextKey();
								// Items are appended to the existing Refs list, so the constructor
								// must provide a non-null list.
								Value.Refs.Add((CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(RefsVal_TypeId).Deserialize(Reader, TypeResolver));
								Reader.SkipCurrentObject();
							}
							while (Reader.FindNextArrayValue());
						}
						break;
					case "ErrorDescription": ((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription = Reader.GetString(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Statistics query over planning orders, bounded by creation, departure and arrival date
	/// ranges plus the API key.
	/// </summary>
	public class TL_Storage_GetPlanningOrdersStatistics : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.GetPlanningOrdersStatistics Value = (CALTADEX.Storage.GetPlanningOrdersStatistics)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			// All six bounds are DateTime values written unconditionally; this serializer passes
			// each one through as is without comparing a From bound with its To bound.
			Writer.WriteKey("CreationDateFrom");
			Writer.WriteDateTime(Value.CreationDateFrom);
			Writer.WriteKey("CreationDateTo");
			Writer.WriteDateTime(Value.CreationDateTo);
			Writer.WriteKey("DepartureDateFrom");
			Writer.WriteDateTime(Value.DepartureDateFrom);
			Writer.WriteKey("DepartureDateTo");
			Writer.WriteDateTime(Value.DepartureDateTo);
			Writer.WriteKey("ArrivalDateFrom");
			Writer.WriteDateTime(Value.ArrivalDateFrom);
			Writer.WriteKey("ArrivalDateTo");
			Writer.WriteDateTime(Value.ArrivalDateTo);
			Writer.WriteKey("APIKey");
			Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)Value).APIKey);
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.GetPlanningOrdersStatistics Value = new CALTADEX.Storage.GetPlanningOrdersStatistics();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "CreationDateFrom": Value.CreationDateFrom = Reader.GetDateTime(); break;
					case "CreationDateTo": Value.CreationDateTo = Reader.GetDateTime(); break;
					case "DepartureDateFrom": Value.DepartureDateFrom = Reader.GetDateTime(); break;
					case "DepartureDateTo": Value.DepartureDateTo = Reader.GetDateTime(); break;
					case "ArrivalDateFrom": Value.ArrivalDateFrom = Reader.GetDateTime(); break;
					case "ArrivalDateTo": Value.ArrivalDateTo = Reader.GetDateTime(); break;
					case "APIKey": ((CALTADEX.Storage.StorageRequest)Value).APIKey = Reader.GetGuid(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Statistics answer holding three order counts and the error text.
	/// </summary>
	public class TL_Storage_GetPlanningOrdersStatisticsResponse : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.GetPlanningOrdersStatisticsResponse Value = (CALTADEX.Storage.GetPlanningOrdersStatisticsResponse)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			Writer.WriteKey("TotalOrders");
			// The counts are written as integers on every call; nothing here relates TotalOrders
			// to GeocodedOrders plus NotGeocodedOrders.
			Writer.WriteInteger(Value.TotalOrders);
			Writer.WriteKey("GeocodedOrders");
			Writer.WriteInteger(Value.GeocodedOrders);
			Writer.WriteKey("NotGeocodedOrders");
			Writer.WriteInteger(Value.NotGeocodedOrders);
			if (((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription != null)
			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription);
			}
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.GetPlanningOrdersStatisticsResponse Value = new CALTADEX.Storage.GetPlanningOrdersStatisticsResponse();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "TotalOrders": Value.TotalOrders = Reader.GetInteger(); break;
					case "GeocodedOrders": Value.GeocodedOrders = Reader.GetInteger(); break;
					case "NotGeocodedOrders": Value.NotGeocodedOrders = Reader.GetInteger(); break;
					case "ErrorDescription": ((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription = Reader.GetString(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Request to change a delivery order's state, naming the order and the new DeliveryOrderState.
	/// </summary>
	public class TL_Storage_SetDeliveryOrderState : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.SetDeliveryOrderState Value = (CALTADEX.Storage.SetDeliveryOrderState)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (Value.Order != null)
			{
				Writer.WriteKey("Order");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef)).Serialize(Value.Order, Writer, TypeResolver);
			}
			Writer.WriteKey("State");
			// The enum goes out as the name returned by GetEnumName, not as a number, so the JSON
			// stays valid when member numbers change but not when a member is renamed.
			Writer.WriteString(TypeResolver.GetEnumName(typeof(CALTADEX.Data.DeliveryOrderState), Value.State));
			Writer.WriteKey("APIKey");
			Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)Value).APIKey);
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.SetDeliveryOrderState Value = new CALTADEX.Storage.SetDeliveryOrderState();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "Order": Value.Order = (CALTADEX.Data.DeliveryOrderExRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.DeliveryOrderExRef)).Deserialize(Reader, TypeResolver); break;
					// GetEnumValue maps the string back through the same resolver; the text must
					// be a name the resolver knows for DeliveryOrderState.
					case "State": Value.State = (CALTADEX.Data.DeliveryOrderState)TypeResolver.GetEnumValue(typeof(CALTADEX.Data.DeliveryOrderState), Reader.GetString()); break;
					case "APIKey": ((CALTADEX.Storage.StorageRequest)Value).APIKey = Reader.GetGuid(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Response to the state change, carrying only the optional error text.
	/// </summary>
	public class TL_Storage_SetDeliveryOrderStateResponse : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.SetDeliveryOrderStateResponse Value = (CALTADEX.Storage.SetDeliveryOrderStateResponse)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription != null)
			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription);
			}
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.SetDeliveryOrderStateResponse Value = new CALTADEX.Storage.SetDeliveryOrderStateResponse();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					case "ErrorDescription": ((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription = Reader.GetString(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Folder listing request: the folder as a type-tagged EntityRef, a flag limiting the result to
	/// folders, and the API key.
	/// </summary>
	public class TL_Storage_GetFolderRequest : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.GetFolderRequest Value = (CALTADEX.Storage.GetFolderRequest)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (Value.Folder != null)
			{
				Writer.WriteKey("Folder");
				// Uses the same type-id wrapper as Parent in GetElementsRequest, so Folder keeps
				// its runtime subtype across the round trip.
				Writer.OpenObject();
				Type Type = Value.Folder.GetType();
				Writer.WriteKey(TypeResolver.GetId(Type));
				TypeResolver.GetSerializer(Type).Serialize(Value.Folder, Writer, TypeResolver);
				Writer.CloseObject();
			}
			Writer.WriteKey("FoldersOnly");
			Writer.WriteBool(Value.FoldersOnly);
			Writer.WriteKey("APIKey");
			Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)Value).APIKey);
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.GetFolderRequest Value = new CALTADEX.Storage.GetFolderRequest();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					// Reads the wrapper as the Parent case does: type id from the first key, then
					// the value, then skip the rest of the wrapper.
					case "Folder":
						Reader.FindObject();
						string Folder_TypeId = Reader.GetNextKey();
						Value.Folder = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(Folder_TypeId).Deserialize(Reader, TypeResolver);
						Reader.SkipCurrentObject();
						break;
					case "FoldersOnly": Value.FoldersOnly = Reader.GetBool(); break;
					case "APIKey": ((CALTADEX.Storage.StorageRequest)Value).APIKey = Reader.GetGuid(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Folder listing response with two EntityRef lists, Parents and Elements, each item carrying
	/// its own type id, plus the error text.
	/// </summary>
	public class TL_Storage_GetFolderResponse : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.GetFolderResponse Value = (CALTADEX.Storage.GetFolderResponse)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			// Parents and Elements are written independently; either is left out when null, and
			// each item gets its own wrapper even when all items share one type.
			if (Value.Parents != null)
			{
				Writer.WriteKey("Parents");
				Writer.OpenArray();
				foreach (CALTADEX.Data.EntityRef ParentsVal in Value.Parents)
				{
					Writer.WriteArrayElement();
					Writer.OpenObject();
					Type ParentsVal_Type = ParentsVal.GetType();
					Writer.WriteKey(TypeResolver.GetId(ParentsVal_Type));
					TypeResolver.GetSerializer(ParentsVal_Type).Serialize(ParentsVal, Writer, TypeResolver);
					Writer.CloseObject();
				}
				Writer.CloseArray();
			}
			if (Value.Elements != null)
			{
				Writer.WriteKey("Elements");
				Writer.OpenArray();
				foreach (CALTADEX.Data.EntityRef ElementsVal in Value.Elements)
				{
					Writer.WriteArrayElement();
					Writer.OpenObject();
					Type ElementsVal_Type = ElementsVal.GetType();
					Writer.WriteKey(TypeResolver.GetId(ElementsVal_Type));
					TypeResolver.GetSerializer(ElementsVal_Type).Serialize(ElementsVal, Writer, TypeResolver);
					Writer.CloseObject();
				}
				Writer.CloseArray();
			}
			if (((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription != null)
			{
				Writer.WriteKey("ErrorDescription");
				Writer.WriteString(((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription);
			}
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.GetFolderResponse Value = new CALTADEX.Storage.GetFolderResponse();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					// Both lists are filled by appending, so they must exist after construction;
					// each item is read with the same per-item wrapper steps as Refs.
					case "Parents":
						Reader.FindArray();
						if (Reader.FindFirstArrayValue())
						{
							do
							{
								Reader.FindObject();
								string ParentsVal_TypeId = Reader.GetNextKey();
								Value.Parents.Add((CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(ParentsVal_TypeId).Deserialize(Reader, TypeResolver));
								Reader.SkipCurrentObject();
							}
							while (Reader.FindNextArrayValue());
						}
						break;
					case "Elements":
						Reader.FindArray();
						if (Reader.FindFirstArrayValue())
						{
							do
							{
								Reader.FindObject();
								string ElementsVal_TypeId = Reader.GetNextKey();
								Value.Elements.Add((CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(ElementsVal_TypeId).Deserialize(Reader, TypeResolver));
								Reader.SkipCurrentObject();
							}
							while (Reader.FindNextArrayValue());
						}
						break;
					case "ErrorDescription": ((CALTADEX.Communication.CommunicationResponse)Value).ErrorDescription = Reader.GetString(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}

	/// <summary>
	/// Paged storage query: optional Filter and Sorting objects, a Limit and Offset, and the API
	/// key.
	/// </summary>
	public class TL_Storage_PagedRequest : ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			#pragma warning disable 108
			CALTADEX.Storage.PagedRequest Value = (CALTADEX.Storage.PagedRequest)Obj;
			#pragma warning restore 108
			
			Writer.OpenObject();
			if (Value.Filter != null)
			{
				Writer.WriteKey("Filter");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.Filter)).Serialize(Value.Filter, Writer, TypeResolver);
			}
			if (Value.Sorting != null)
			{
				Writer.WriteKey("Sorting");
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.Sorting)).Serialize(Value.Sorting, Writer, TypeResolver);
			}
			// Limit and Offset are written as plain integers with no range check; e.g. Limit 50
			// and Offset 100 are sent as 50 and 100 and assigned back unchanged by GetInteger.
			Writer.WriteKey("Limit");
			Writer.WriteInteger(Value.Limit);
			Writer.WriteKey("Offset");
			Writer.WriteInteger(Value.Offset);
			Writer.WriteKey("APIKey");
			Writer.WriteGuid(((CALTADEX.Storage.StorageRequest)Value).APIKey);
			Writer.CloseObject();
		}
		
		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Storage.PagedRequest Value = new CALTADEX.Storage.PagedRequest();
			
			Reader.FindObject();
			for (string Key = Reader.GetNextKey(); Key != null; Key = Reader.GetNextKey())
			{
				switch (Key)
				{
					// Filter and Sorting are read with the serializers for their declared types,
					// matching the writer, which also uses declared types and writes no type id.
					case "Filter": Value.Filter = (CALTADEX.Data.Filter)TypeResolver.GetSerializer(typeof(CALTADEX.Data.Filter)).Deserialize(Reader, TypeResolver); break;
					case "Sorting": Value.Sorting = (CALTADEX.Data.Sorting)TypeResolver.GetSerializer(typeof(CALTADEX.Data.Sorting)).Deserialize(Reader, TypeResolver); break;
					case "Limit": Value.Limit = Reader.GetInteger(); break;
					case "Offset": Value.Offset = Reader.GetInteger(); break;
					case "APIKey": ((CALTADEX.Storage.StorageRequest)Value).APIKey = Reader.GetGuid(); break;
					default: Reader.SkipValue(); break;
				}
			}

			return Value;
		}
	}
	#endregion
}
