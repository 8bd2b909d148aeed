/*
 * Requests entities of one kind from storage page by page, sending Kind with the request and
 * reading the reply as a GetEntitiesResponse whose records are EntityData.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    [DataContract]
    public class GetEntitiesRequest : PagedRequest
    {
        /// <summary>
        /// This starts as a new EntityRef, so it is non-null unless a caller replaces it before
        /// sending.
        /// </summary>
        [DataMember]
        [SerializeTypeInfo]
        public EntityRef Kind = new EntityRef();

        public void Send(Action<GetEntitiesResponse, Exception> OnComplete)
        {
            SendRequest(typeof(GetEntitiesResponse), (Response, Exception) => OnComplete(Response as GetEntitiesResponse, Exception));
        }

        public override void SendPaged(Action<PagedResponse, Exception> OnComplete)
        {
            SendRequest(typeof(GetEntitiesResponse), (Response, Exception) => OnComplete(Response as PagedResponse, Exception));
        }

        public override Type GetRecordType()
        {
            // The record type named for paged handling is the element type of
            // GetEntitiesResponse.Records.
            return typeof(GetEntitiesResponse.EntityData);
        }

    }

}
