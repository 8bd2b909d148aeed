using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Infragistics.Reports;
using Infragistics.Reports.Engine;


namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// Endpoint behavior that only affects the client side: every outgoing request gets the report
    /// viewer inspector.
    /// </summary>
    class ReportProcessorServiceBehavior : IEndpointBehavior
    {
        #region Methods

        #region Public

        #region IEndpointBehavior Members

        public void Validate(ServiceEndpoint endpoint)
        {
            // nothing to do, everything should work at this stage
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
            // we do not need to add any binding parameters
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // this is client behavior, we do not handle it here
        }

        /// <summary>
        /// Called once per client runtime; adding the inspector here makes it run for each message
        /// on this endpoint.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Fails early on a null runtime instead of a null reference at the Add call.
            Infragistics.Reports.DataContract.NotNull(clientRuntime, "clientRuntime");

            clientRuntime.MessageInspectors.Add(new ReportProcessorServiceInspector());
        }

        #endregion    //IEndpointBehavior Members

        #endregion    //Public

        #endregion    //Methods
    }
}
