/*
 * Defines request and response message pairs for a storage service, each serialized through its
 * DataContract members. Every request derives from StorageRequest and sends itself through the
 * inherited SendRequest, naming the response type it expects; the reply reaches a callback already
 * cast to that response class. StorageRequest copies a static DefaultUrl into Url at construction,
 * so that static must be set before any request is created. Paged requests add filter, sorting,
 * limit and offset, and let generic callers send through SendPaged and read rows through
 * GetRecords and GetRecordType without knowing the concrete request type.
 */
using System;
using System.Collections.Generic;
using CALTADEX.Communication;
using System.Runtime.Serialization;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
	#region Request

	[Serializable]
	[DataContract]
	public class StorageRequest : CommunicationRequest
	{
		/// <summary>
		/// Sent with every request as a data member; the shown code never assigns it, so callers
		/// must fill it before sending.
		/// </summary>
		[DataMember]
		public Guid APIKey;
		
		/// <summary>
		/// Read only inside the constructor: changing it later does not redirect requests that
		/// already exist, and a request built while it is null gets a null Url.
		/// </summary>
		public static string DefaultUrl; 

		public StorageRequest()
		{
			Url = StorageRequest.DefaultUrl;
		}
	}

	[DataContract]
	public class DeleteObjectRequest : StorageRequest
	{
		[SerializeTypeInfo]
		[DataMember]
		public DataRef Ref;

		/// <summary>
		/// The adapter lambda uses "as", so a reply of any other response type reaches OnComplete
		/// as null; callers should check both arguments. Every Send method below follows this
		/// pattern.
		/// </summary>
		public void Send(Action<DeleteObjectResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(DeleteObjectResponse),
				(Response, Exception) => { OnComplete(Response as DeleteObjectResponse, Exception); });
		}
	}

	[Serializable]
	[DataContract]
	public class StorageResponse : CommunicationResponse
	{
	}

	[DataContract]
	public class DeleteObjectResponse : StorageResponse
	{
	}

	[Serializable]
	[DataContract]
	public class GetDocumentsRequest : StorageRequest
	{
		[DataMember]
		[SerializeTypeInfo]
		public DocumentRef Kind;

		[DataMember]
		public DateTime PeriodFrom;

		[DataMember]
		public DateTime PeriodTo;

		/// <summary>
		/// Makes the period cover one whole day, whatever time Date holds. For example, a date at
		/// 15:30 gives PeriodFrom at 00:00:00.000 of that day and PeriodTo at 23:59:59.999.
		/// Subtracting one millisecond from the next midnight keeps the end inside the same day, so
		/// an inclusive comparison does not also match the following midnight.
		/// </summary>
		public void SetPeriodByDate(DateTime Date)
		{
			PeriodFrom = Date.Date;
			PeriodTo = PeriodFrom.AddDays(1).AddMilliseconds(-1);
		}
		
		public void Send(Action<GetDocumentsResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetDocumentsResponse),
				(Response, Exception) => { OnComplete(Response as GetDocumentsResponse, Exception); });
		}
	}

	[Serializable]
	[DataContract]
	public class GetDocumentsResponse : StorageResponse
	{
		[DataMember]
		[SerializeTypeInfo]
		public List<DocumentRef> Refs = new List<DocumentRef>();
	}

	[Serializable]
	[DataContract]
	public class GetElementsRequest : StorageRequest
	{
		public void Send(Action<GetElementsResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetElementsResponse),
				(Response, Exception) => { OnComplete(Response as GetElementsResponse, Exception); });
		}

		/// <summary>
		/// Starts as an empty EntityRef rather than null, so callers can set its fields directly.
		/// </summary>
		[DataMember]
		[SerializeTypeInfo]
		public EntityRef Parent = new EntityRef();
	}

	[Serializable]
	[DataContract]
	public class GetElementsResponse : StorageResponse
	{
		[DataMember]
		[SerializeTypeInfo]
		public List<EntityRef> Refs = new List<EntityRef>();
	}

	[Serializable]
	[DataContract]
	public class GetFolderRequest : StorageRequest
	{
		public void Send(Action<GetFolderResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetFolderResponse),
				(Response, Exception) => { OnComplete(Response as GetFolderResponse, Exception); });
		}

		[DataMember]
		[SerializeTypeInfo]
		public EntityRef Folder = new EntityRef();

		/// <summary>
		/// A flag passed through to the service; the shown code does not act on it.
		/// </summary>
		[DataMember]
		public bool FoldersOnly;
	}

	[DataContract]
	public class GetFolderResponse : StorageResponse
	{
		[DataMember]
		[SerializeTypeInfo]
		public List<EntityRef> Parents = new List<EntityRef>();

		[DataMember]
		[SerializeTypeInfo]
		public List<EntityRef> Elements = new List<EntityRef>();
	}

	[DataContract]
	public class GetFolderByElementRequest : StorageRequest
	{
		public void Send(Action<GetFolderByElementResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetFolderByElementResponse),
				(Response, Exception) => { OnComplete(Response as GetFolderByElementResponse, Exception); });
		}

		[DataMember]
		[SerializeTypeInfo]
		public EntityRef Element = new EntityRef();

		[DataMember]
		public bool FoldersOnly;
	}

	[DataContract]
	public class GetFolderByElementResponse : StorageResponse
	{
		[DataMember]
		[SerializeTypeInfo]
		public List<EntityRef> Parents = new List<EntityRef>();

		[DataMember]
		[SerializeTypeInfo]
		public List<EntityRef> Elements = new List<EntityRef>();
	}

	[DataContract]
	public class ImportObjectsRequest : StorageRequest
	{
		public void Send(Action<ImportObjectsResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(ImportObjectsResponse),
				(Response, Exception) => { OnComplete(Response as ImportObjectsResponse, Exception); });
		}

		[DataMember]
		[SerializeTypeInfo]
		public List<DataObj> Objects = new List<DataObj>();
	}

	[DataContract]
	public class ImportObjectsResponse : StorageResponse
	{
		[DataMember]
		[SerializeTypeInfo]
		public List<DataRef> Refs = new List<DataRef>();
	}

	[DataContract]
	public class LoadObjectsRequest : StorageRequest
	{
		public void Send(Action<LoadObjectsResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(LoadObjectsResponse),
				(Response, Exception) => { OnComplete(Response as LoadObjectsResponse, Exception); });
		}

		[DataMember]
		[SerializeTypeInfo]
		public List<DataRef> Refs = new List<DataRef>();

	}

	[DataContract]
	public class LoadObjectsResponse : StorageResponse
	{
		[DataMember]
		[SerializeTypeInfo]
		public List<DataObj> Objects = new List<DataObj>();
	}

	[DataContract]
	public class PagedRequest : StorageRequest
	{
		/// <summary>
		/// Only subclasses that override this can be sent generically; on the base class it throws
		/// NotSupportedException.
		/// </summary>
		public virtual void SendPaged(Action<PagedResponse, Exception> OnComplete)
		{
			throw new NotSupportedException();
		}

		[DataMember]
		public Filter Filter = new Filter();

		[DataMember]
		public Sorting Sorting = new Sorting();
       
        /// <summary>
        /// Page size and start position sent to the service; by default a request asks for the
        /// first 50 records, and the next page is Offset 50.
        /// </summary>
        [DataMember]
        public int Limit = 50;

        [DataMember]
        public int Offset = 0;

		/// <summary>
		/// Lets generic callers learn the element type of GetRecords before any reply arrives;
		/// overrides must return the type stored in their response's record list.
		/// </summary>
		public virtual Type GetRecordType()
		{
			throw new NotSupportedException();
		}
	}

	[DataContract]
	public class PagedResponse : StorageResponse
	{
		/// <summary>
		/// The base response holds no records, so null here means "no record list", not an empty
		/// page.
		/// </summary>
		public virtual System.Collections.IList GetRecords()
		{
			return null;
		}
	}

	[DataContract]
	public class SaveObjectsRequest : StorageRequest
	{
		public void Send(Action<SaveObjectsResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(SaveObjectsResponse),
				(Response, Exception) => { OnComplete(Response as SaveObjectsResponse, Exception); });
		}

		[DataMember]
		[SerializeTypeInfo]
		public List<DataObj> Objects = new List<DataObj>();
	}

	[DataContract]
	public class SaveObjectsResponse : StorageResponse
	{
		[DataMember]
		[SerializeTypeInfo]
		public List<DataObj> Objects = new List<DataObj>();
	}
	#endregion

	#region Custom Requests

	/// <summary>
	/// Carries only the inherited StorageRequest fields, so the service receives nothing beyond the
	/// URL and APIKey.
	/// </summary>
	[DataContract]
	public class DumpJamAreas : StorageRequest
	{
		public void Send(Action<DumpJamAreasResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(DumpJamAreasResponse),
				(Response, Exception) => { OnComplete(Response as DumpJamAreasResponse, Exception); });
		}
	}

	[DataContract]
	public class DumpJamAreasResponse : StorageResponse
	{
	}

	[DataContract]
	public class GenerateOrderRequest : StorageRequest
	{
		public void Send(Action<GenerateOrderResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GenerateOrderResponse),
				(Response, Exception) => { OnComplete(Response as GenerateOrderResponse, Exception); });
		}

		[DataMember]
		public string ExternalId;

		[DataMember]
		public DateTime Date;

		[DataMember]
		public string Consignor;

		[DataMember]
		public string ConsignorAddress;

		[DataMember]
		public GeoPoint ConsignorLocation = new GeoPoint();

		/// <summary>
		/// Two corner points sent alongside the consignor data; they start as default GeoPoint
		/// instances rather than null.
		/// </summary>
		[DataMember]
		public GeoPoint TopLeft = new GeoPoint();

		[DataMember]
		public GeoPoint BottomRight = new GeoPoint();

	}

	[DataContract]
	public class GenerateOrderResponse : StorageResponse
	{
		[DataMember]
		public DeliveryOrderExRef Order = new DeliveryOrderExRef();

	}

	/// <summary>
	/// Like DumpJamAreas, this request has no parameters of its own.
	/// </summary>
	[DataContract]
	public class GetAvailableVehicles : StorageRequest
	{
		public void Send(Action<GetAvailableVehiclesResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetAvailableVehiclesResponse),
				(Response, Exception) => { OnComplete(Response as GetAvailableVehiclesResponse, Exception); });
		}

	}

	[DataContract]
	public class GetAvailableVehiclesResponse : StorageResponse
	{
		[DataMember]
		public List<VehicleRef> Vehicles = new List<VehicleRef>();
	}

	[DataContract]
	public class GetCustomersRequest : PagedRequest
	{
		/// <summary>
		/// Typed entry point; SendPaged below sends the same message but hands the reply over as
		/// the PagedResponse base type.
		/// </summary>
		public void Send(Action<GetCustomersResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetCustomersResponse),
				(Response, Exception) => { OnComplete(Response as GetCustomersResponse, Exception); });
		}

		/// <summary>
		/// Because the reply is cast to PagedResponse, a generic caller can still reach the
		/// customer rows through GetRecords.
		/// </summary>
		public override void SendPaged(Action<PagedResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetCustomersResponse),
				(Response, Exception) => { OnComplete(Response as PagedResponse, Exception); });
		}

		public override Type GetRecordType()
		{
			// Matches the element type of GetCustomersResponse.Records, which GetRecords returns.
			return typeof(GetCustomersResponse.CustomerData);
		}
	}

	[DataContract]
	public class GetCustomersResponse :PagedResponse
	{
		/// <summary>
		/// Returns the live Records list itself, so changes made through the IList also change this
		/// response.
		/// </summary>
		public override System.Collections.IList GetRecords()
		{
			return Records;
		}

		[DataMember]
		public List<CustomerData> Records = new List<CustomerData>();

		[DataContract]
		public class CustomerData : IGuidReferenceContainer
		{
			[DataMember]
			public CustomerRef Customer { get; set; }

			[DataMember]
			public string Name { get; set; }

			/// <summary>
			/// Exposes Customer under the IGuidReferenceContainer contract. It has no DataMember
			/// attribute, so it is not serialized as a separate member and is null whenever
			/// Customer is.
			/// </summary>
			public GuidDataRef GuidDataRef { get { return Customer; } }
		}

	}

	[DataContract]
	public class GetDeliveryOrdersExRequest : PagedRequest
	{
		public void Send(Action<GetDeliveryOrdersExResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetDeliveryOrdersExResponse),
				(Response, Exception) => { OnComplete(Response as GetDeliveryOrdersExResponse, Exception); });
		}

		/// <summary>
		/// Same message as Send, with the reply handed over as PagedResponse for callers that only
		/// know the paged base types.
		/// </summary>
		public override void SendPaged(Action<PagedResponse, Exception> OnComplete)
		{
			base.SendRequest(
				typeof(GetDeliveryOrdersExResponse),
				(Response, Exception) => { OnComplete(Response as PagedResponse, Exception); });
		}

		/// <summary>
		/// Callers use this type to interpret the list that GetDeliveryOrdersExResponse returns
		/// from GetRecords.
		/// </summary>
		public override Type GetRecordType()
		{
			return typeof(GetDeliveryOrdersExResponse.DeliveryOrderData);
		}

	}
	#endregion
}
