/*
 * Defines geocoder request and response messages that travel over the shared communication layer:
 * one query finds addresses matching a partial address, the other finds addresses nearest a point.
 * Each request sends itself through the inherited SendRequest, naming the response type it
 * expects. It then hands the typed result to the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTADEX.Data;
using CALTADEX.Communication;

namespace CALTADEX.Geocoder
{
    [DataContract, Serializable]
    public class GeocoderRequest : CommunicationRequest
    {
        [DataMember]
        public Guid APIKey;

        /// <summary>
        /// This is read only by the constructor, so it must be set before a request is created.
        /// Changing it later does not alter requests that already exist.
        /// </summary>
        public static string DefaultUrl;

        public GeocoderRequest()
        {
            Url = DefaultUrl;
        }
    }

    [DataContract, Serializable]
    public class GeocoderResponse : CommunicationResponse
    {
        public GeocoderResponse() { }
    }

    [DataContract]
    public class FindAddressRequest : GeocoderRequest
    {
        [DataMember]
        public CALTADEX.Data.AddressInfo AddressToFind = new CALTADEX.Data.AddressInfo();

        public void Send(Action<FindAddressResponse, Exception>OnComplete)
        {
            // The as cast yields null for a null response or one of another type, so OnComplete
            // should check both arguments.
            SendRequest(typeof(FindAddressResponse), delegate(CommunicationResponse Response, Exception Exception)
                { OnComplete(Response as FindAddressResponse, Exception); }
            );
        }
    }

    [DataContract]
    public class FindAddressResponse : GeocoderResponse
    {
        [DataMember]
        public List<CALTADEX.Data.AddressInfo> Result = new List<CALTADEX.Data.AddressInfo>();
    }

    [DataContract]
    public class FindNearestAddressRequest : GeocoderRequest
    {
        [DataMember]
        public CALTADEX.Data.GeoPoint Location = new CALTADEX.Data.GeoPoint();

        public void Send(Action<FindNearestAddressResponse, Exception> OnComplete)
        {
            // The same pattern applies here, with the same null result for an unexpected response
            // type.
            SendRequest(typeof(FindNearestAddressResponse), delegate(CommunicationResponse Response, Exception Exception)
            { OnComplete(Response as FindNearestAddressResponse, Exception); }
            );
        }
    }

    [DataContract]
    public class FindNearestAddressResponse : GeocoderResponse
    {
        [DataMember]
        public List<CALTADEX.Data.AddressInfo> Result = new List<CALTADEX.Data.AddressInfo>();
    }
}
