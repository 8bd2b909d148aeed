/*
 * Asks storage for planning orders, sending three date ranges (creation, departure and arrival)
 * and receiving the order references in one unpaged GetPlanningOrdersResponse.
 */
using System;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.GUI;
using System.Windows;
using System.Runtime.Serialization;

namespace CALTADEX.Storage
{
    [DataContract]
    public class GetPlanningOrders : StorageRequest
    {
        /// <summary>
        /// Each range is a From/To pair; any bound left unset is sent as DateTime.MinValue, the
        /// default of the value type.
        /// </summary>
        [DataMember]
        public DateTime CreationDateFrom;
        [DataMember]
        public DateTime CreationDateTo;
        [DataMember]
        public DateTime DepartureDateFrom;
        [DataMember]
        public DateTime DepartureDateTo;
        [DataMember]
        public DateTime ArrivalDateFrom;
        [DataMember]
        public DateTime ArrivalDateTo;
        
        public void Send(Action<GetPlanningOrdersResponse, Exception> OnComplete)
        {
            // A reply of another type reaches the callback as null, together with any exception.
            SendRequest( typeof(GetPlanningOrdersResponse), (Response, Exception) => OnComplete( Response as GetPlanningOrdersResponse, Exception));
        }
    }
}
