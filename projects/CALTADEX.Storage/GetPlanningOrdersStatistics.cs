/*
 * Asks storage for order statistics over the same six date bounds as GetPlanningOrders, with
 * creation, departure and arrival each given as a From/To pair, and passes the reply on as a
 * GetPlanningOrdersStatisticsResponse.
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
    public class GetPlanningOrdersStatistics: StorageRequest
    {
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
        
        public void Send(Action<GetPlanningOrdersStatisticsResponse, Exception> OnComplete)
        {
            // The as cast hands the callback null when the reply has another type, alongside any
            // exception.
            SendRequest( typeof(GetPlanningOrdersStatisticsResponse), (Response, Exception) => OnComplete( Response as GetPlanningOrdersStatisticsResponse, Exception));
        }

    }
}
