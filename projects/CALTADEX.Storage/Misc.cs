/*
 * Declares data contracts for a paged vehicle list and for setting the state of a vehicle or a
 * delivery order. Each Send passes the expected response type to the inherited SendRequest and
 * casts the reply for its callback. The two state responses add no members.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CALTADEX.Storage

{	//	SL
	using Communication;
	using Data;

	using GUI;

	using System.ServiceModel; using System.Runtime.Serialization;

	[DataContract] public class GetVehiclesResponse : PagedResponse
	{	public override IList GetRecords() { return Records; }

		[DataMember] public List<VehicleData> Records = new List<VehicleData>();

		[DataContract]
		public class VehicleData : IGuidReferenceContainer
		{
			[DataMember] public Data.VehicleRef Vehicle { get; set; }
			[DataMember] public string Name { get; set; }
			[DataMember] public Data.VehicleState State { get; set; }
			/// <summary>
			/// Returns the same object as Vehicle, so it is null while Vehicle is unset.
			/// </summary>
			public Data.GuidDataRef GuidDataRef { get { return Vehicle; } }
		}
	}

	[ DataContract] public class SetVehicleState : StorageRequest
	{	public void Send(Action<SetVehicleStateResponse, Exception> OnComplete) { 
			// The first lambda argument is the reply. 'as' turns a reply of any other type into
			// null instead of throwing.
			base.SendRequest(typeof(SetVehicleStateResponse), (e, r) => OnComplete(e as SetVehicleStateResponse, r)); }

		[ DataMember] public VehicleRef Vehicle = new VehicleRef();
		/// <summary>
		/// Has no initializer, so State stays at its default unless the caller sets it.
		/// </summary>
		[ DataMember] public VehicleState State;
	}

	[ DataContract] public class SetVehicleStateResponse : StorageResponse
	{	}

	[ DataContract] public class SetDeliveryOrderState : StorageRequest
	{	public void Send(Action<SetDeliveryOrderStateResponse, Exception> OnComplete) {
			base.SendRequest(typeof(SetDeliveryOrderStateResponse), (e, r) => OnComplete(e as SetDeliveryOrderStateResponse, r)); }

		[ DataMember] public DeliveryOrderExRef Order = new DeliveryOrderExRef();
		[ DataMember] public DeliveryOrderState State;
	}

	[ DataContract] public class SetDeliveryOrderStateResponse : StorageResponse
	{	}
}
