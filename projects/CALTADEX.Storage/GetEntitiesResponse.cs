/*
 * Holds one page of entities from storage, each a reference plus a name, while GetRecords returns
 * the typed Records list as a non-generic IList for paged handling.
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
    public class GetEntitiesResponse : PagedResponse
    {
        public override IList GetRecords()
        {
            return Records;
        }

        [DataMember]
        public List<EntityData> Records = new List<EntityData>();

        [DataContract]
        public class EntityData : IGuidReferenceContainer
        {
            [DataMember]
            [SerializeTypeInfo]
            public EntityRef Entity { get; set; }
            /// <summary>
            /// Surfaces Entity as the container's reference; without a DataMember attribute it is
            /// computed, not serialized.
            /// </summary>
            public GuidDataRef GuidDataRef { get { return Entity; } }

            [DataMember]
            public String Name { get; set; }
        }

    }
}
