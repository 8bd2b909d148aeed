/*
 * Requests the result of an earlier asynchronous solve by its task id.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetTSPResultRequest : OptimizerRequest
    {
        [DataMember]
        public Guid TaskId;

        public void Send(Action<GetTSPResultResponse, Exception> OnComplete)
        {
            // Replies of another type reach the callback as null, from the as cast.
            base.SendRequest(typeof(GetTSPResultResponse), (Response, Exception) => OnComplete(Response as GetTSPResultResponse, Exception));
        }
    }
}
