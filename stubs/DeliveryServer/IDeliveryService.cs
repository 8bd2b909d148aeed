// Stands in for one service of the delivery client's server: answers the requests sent to /{dl|tsrv}/<its name>.
using CALTADEX.Communication;

namespace DeliveryServer
{
    public interface IDeliveryService
    {
        /// <summary>The answer to a request the client sent to this service, or null when it isn't one of its requests.</summary>
        CommunicationResponse Answer(CommunicationRequest request);
    }
}
