/*
 * Holds the reply to an import: per-line errors, plus order, geo state, vehicle and driver fields
 * that go out through the data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTADEX.Communication;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{	//	SL
	using Data;

	[ DataContract] public class ImportDataResponse : StorageResponse
	{	[ DataMember] public List<Error> Errors = new List<Error>();
		[ DataMember] public DeliveryOrderExRef Order = new DeliveryOrderExRef();
		/// <summary>
		/// Unlike its neighbours it has no initializer, so it keeps its default until it is
		/// assigned.
		/// </summary>
		[ DataMember] public DeliveryOrderGeoState GeoState;
		[ DataMember] public VehicleRef Vehicle = new VehicleRef();
		[ DataMember] public DriverRef Driver = new DriverRef();

		[ DataContract] public class Error
		{	[ SerializeTypeInfo, DataMember] public ColumnImporter Importer;
			/// <summary>
			/// Has no DataMember, so the contract serializer skips it and it reads 0 after
			/// deserialization unless it is set locally.
			/// </summary>
			public int LineNumber { get; set; }
			[ DataMember] public string Text;
			public string LineNumberStr { get { return LineNumber.ToString(); } }
			/// <summary>
			/// Needs Importer to be set. It joins the localized importer id and the Text, localized
			/// where possible, with a colon.
			/// </summary>
			public string Description { get { return Localization.Localize(Importer.Id) + ": " + Localization.TryLocalize(Text); } }
		}
	}
}
