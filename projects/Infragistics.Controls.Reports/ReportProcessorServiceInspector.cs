using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;

namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// Service inspector implementing <see cref="IClientMessageInspector"/> interface.
    /// </summary>
    class ReportProcessorServiceInspector : IClientMessageInspector
    {
        #region IClientMessageInspector Members

        /// <summary>
        /// Before the message is sent, we add a simple header which indicates that the request comes
        /// from report viewer.
        /// </summary>
        /// <param name="request">The request message comming from the client to the service.</param>
        /// <param name="channel">The channel used for communicating with the report server service.</param>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // the client may not have a message, if there is nothing to send
            if (request == null)
            {
                // Nothing to mark; the null return means no correlation state is passed to
                // AfterReceiveReply.
                return null;
            }

            HttpRequestMessageProperty request_message_property;

            // Reuses an existing HTTP property so headers already set on this request are kept
            // rather than replaced.
            if (request.Properties.ContainsKey( HttpRequestMessageProperty.Name ))
            {
                request_message_property = (HttpRequestMessageProperty)request.Properties[ HttpRequestMessageProperty.Name ];
            }
            else
            {
                request_message_property = new HttpRequestMessageProperty();
                // A new property must be added to the message or its header never reaches the
                // wire.
                request.Properties.Add( HttpRequestMessageProperty.Name, request_message_property );
            }

            // The indexer overwrites any earlier value, so a request resent through this inspector
            // still carries one header.
            request_message_property.Headers[ "IgReportProcessorService" ] = "true";

            return null;
        }

        /// <summary>
        /// This method is not doing anything.
        /// </summary>
        /// <param name="reply">The reply message comming from the report server.</param>
        /// <param name="correlationState">State used for corelation if needed</param>
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        #endregion
    }
}
