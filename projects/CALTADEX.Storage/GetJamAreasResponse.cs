/*
 * Holds one page of jam areas from storage, each record with an area reference, its name and its
 * city, while GetRecords exposes the typed list as a non-generic IList.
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
    public class GetJamAreasResponse : PagedResponse
    {
        public override IList GetRecords()
        {
            return Records;
        }

        [DataMember]
        public List<JamAreaData> Records = new List<JamAreaData>();

        [DataContract]
        public class JamAreaData : IGuidReferenceContainer
        {
            [DataMember]
            public  JamAreaRef JamArea  { get; set; }
            /// <summary>
            /// This is a read-only view of JamArea for IGuidReferenceContainer; it is not a data
            /// member, so it is not serialized.
            /// </summary>
            public GuidDataRef GuidDataRef { get { return JamArea; } }

            [DataMember]
            public String Name { get; set; }

            [DataMember]
            public String City { get; set; }
        }

    }
}
