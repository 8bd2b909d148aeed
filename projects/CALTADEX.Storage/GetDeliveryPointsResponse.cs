/*
 * Holds one page of delivery points returned from storage, each pairing a point reference with its
 * name, while GetRecords exposes the typed Records list as a non-generic IList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTADEX.Communication;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    [DataContract]
    public class GetDeliveryPointsResponse : PagedResponse
    {
        public override IList GetRecords()
        {
            return Records;
        }

        [DataMember]
        public List<DeliveryPointData> Records = new List<DeliveryPointData>();

        [DataContract]
        public class DeliveryPointData : IGuidReferenceContainer
        {
            [DataMember]
            public DeliveryPointRef DeliveryPoint { get; set; }
            /// <summary>
            /// Exposes DeliveryPoint for IGuidReferenceContainer; it has no DataMember attribute,
            /// so it is computed and not serialized.
            /// </summary>
            public GuidDataRef GuidDataRef { get { return DeliveryPoint; } }

            [DataMember]
            public String Name { get; set; }
        }
    }
}
