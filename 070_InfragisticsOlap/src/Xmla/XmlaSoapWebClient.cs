using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Browser;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using Infragistics.Olap.Xmla.Core.Serializer;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Provides XMLA client functionality.
    /// </summary>
    public abstract class XmlaSoapWebClient
    {
        #region Member variables

        /// <summary>
        /// Holds the URI prefixes registered with WebRequestCreator.ClientHttp.
        /// </summary>
        private static List<string> _registeredPrefixes;

        #endregion // Member variables


        #region Constructor

        /// <summary>
        /// Static constructor.
        /// </summary>
        static XmlaSoapWebClient()
        {
            // The list is shared across every generic instantiation because it lives on the
            // non-generic base class.
            _registeredPrefixes = new List<string>();
        }

        #endregion // Constructor


        #region Static methods

        /// <summary>
        /// Registers the specified URI prefix with the <see cref="WebRequestCreator.ClientHttp"/> creator.
        /// </summary>
        /// <param name="prefix">The URI prefix to register.</param>
        /// <returns><b>true</b> if the prefix is successfully registered; <b>false</b> if ClientHttp is not a valid enabler for
        /// WebRequestCreator or if the prefix cannot be registered.</returns>
        public static bool RegisterPrefix(string prefix)
        {
            // A prefix that was already registered is reported as success without registering it
            // again, so repeated requests to one server are cheap.
            if (_registeredPrefixes.Contains(prefix))
            {
                return true;
            }

            // WebRequest.RegisterPrefix returns false when it refuses the prefix, and only
            // accepted prefixes are cached; the static list is not locked.
            bool success =  WebRequest.RegisterPrefix(prefix, WebRequestCreator.ClientHttp);
            
            if (success)
            {
                _registeredPrefixes.Add(prefix);
            }

            return success;
        }

        #endregion // Static methods
    }




    /// <summary>
    /// Generic implementation of <see cref="XmlaSoapWebClient"/>.
    /// </summary>
    /// <typeparam name="T">The type of specific XMLA method result (e.g.
    /// <see cref="ExecuteResponseResult"/>, <see cref="DiscoverResponseResult"/>).</typeparam>
    /// <remarks>
    /// <para class="body">This class encapsulates the process of making an XMLA method call.
    /// It centralizes the steps required to construct and submit an XMLA SOAP request.</para>
    /// <para class="note">Note: RegisterPrefix should be called once to register 
    /// any web request create http namespace with creator.</para>
    /// </remarks>
    public class XmlaSoapWebClient<T> : XmlaSoapWebClient where T : class, IXmlaMethodResult
    {
        #region Member variables

        /// <summary>
        /// The webclient instance to which our network command are delegated.
        /// </summary>
        private WebClient _webClient;


        /// <summary>
        /// A flag indicating whether the Asynchronous request is completed.
        /// </summary>
        private bool _requestCompleted;

        #endregion // Member variables


        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serverUri">A string representing the url of the Xmla Provider.</param>
        /// <param name="encoding">SOAP stream encoding to use when connecting to the XMLA Provider.</param>
        public XmlaSoapWebClient(Uri serverUri, Encoding encoding)
        {
            // A single WebClient is shared by every request from this instance, so a new
            // RequestAsync while one is still running is rejected by WebClient.
            _webClient = new WebClient();
            _webClient.Encoding = encoding;
            // The handler is attached once here; every completed upload, including errors and
            // cancellations, reaches RequestAsyncCompleted.
            _webClient.UploadStringCompleted +=
                new UploadStringCompletedEventHandler(RequestAsyncCompleted);

            this.ServerUri = serverUri;
        }

        #endregion // Constructor


        #region Properties

        /// <summary>
        /// Gets or sets the credentials used for XMLA client-server authentication.
        /// </summary>
        public ICredentials Credentials
        {
            get;
            set;
        }


        /// <summary>
        /// Gets the URI of the XML for Analysis endpoint.
        /// </summary>
        public Uri ServerUri
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a read-only flag indicating whether the 
        /// Asynchronous Request has completed
        /// </summary>
        /// <value>
        /// True if the request is complete; otherwise false.
        /// </value>
        public bool IsCompleted
        {
            // This is set when a request completes and cleared when a new request is issued.
            get { return _requestCompleted; }
        }

        #endregion // Properties


        #region Events

        /// <summary>
        /// Occurs after an asynchronous request to an XMLA server concludes.
        /// </summary>
        public event EventHandler<RequestCompletedEventArgs<T>> RequestCompleted;

        #endregion // Events


        #region Initiating calls

        /// <summary>
        /// Calls RequestAsync with a null user data
        /// </summary>
        /// <param name="xmlaSoapMethod">An XMLA Soap Method.</param>
        public void RequestAsync(IXmlaSoapMethod xmlaSoapMethod)
        {
            this.RequestAsync(xmlaSoapMethod, null);
        }

        /// <summary>
        /// Serializes the given XmlaMethod into an XmlaSoapMessage and initiates asynchronous communication with an
        /// XMLA provider using the current Request
        /// </summary>        
        /// <param name="xmlaSoapMethod">An XMLA Soap Method.</param>
        /// <param name="userData">Any user data to pass with XMLA request.</param>
        public void RequestAsync(IXmlaSoapMethod xmlaSoapMethod, Object userData)
        {
            // This will cause an unhandled error since there 
            // shouldn't be a server running in the designer anyway.
            if (DesignerProperties.IsInDesignTool)
                return;

            XmlaSoapMessageBuilder builder = new XmlaSoapMessageBuilder
            {
                XmlaMethod = xmlaSoapMethod
            };

            // Get the request message in XML
            string xmlMessage = builder.Build();

            // Silverlight cannot easily communicate via the SOAP protocol.
            // This function registers the web request creator
            // with the client http stack.
            if (XmlaSoapWebClient.RegisterPrefix(this.ServerUri.AbsoluteUri))
            {
                // web client with the default credentiala
                if (this.Credentials != null)
                {
                    // Default credentials are switched off explicitly, so the supplied credentials
                    // are the ones sent.
                    _webClient.UseDefaultCredentials = false;
                    _webClient.Credentials = this.Credentials;
                }
                else
                {
                    // With no credentials the browser or OS identity is used, and credentials from
                    // an earlier request are cleared.
                    _webClient.Credentials = null;
                    _webClient.UseDefaultCredentials = true;
                }

                // Set the content-type
                _webClient.Headers["Content-Type"] = "text/xml";

                // A new request is in flight until its completion arrives.
                _requestCompleted = false;

                // Initiate network communication here.
                // NOTE: We pass using in userData to this method so that it's not
                // 		 Set on the WebClient stored as an instance member variable.
                 _webClient.UploadStringAsync(
                 this.ServerUri,
                 "POST",
                 xmlMessage,
                 userData);
            }
        }

        

        #endregion // Initiating calls


        /// <summary>
        /// Raises the <see cref="E:RequestCompleted"/> event.
        /// </summary>
        /// <param name="args">A <see cref="RequestCompletedEventArgs&lt;T&gt;"/> object that contains the
        ///  event data.</param>
        protected virtual void OnRequestCompleted(RequestCompletedEventArgs<T> args)
        {
            // The delegate is read twice, so a handler removed on another thread between the check
            // and the call could leave it null.
            if (this.RequestCompleted != null)
            {
                this.RequestCompleted(this, args);
            }
        }
        #region Event handlers

        /// <summary>
        /// Called when an XMLA SOAP message has been received
        /// from the xmla provider service.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">EventArgs</param>
        private void RequestAsyncCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Indicate XMLA request is complete
            _requestCompleted = true;

            // The completed flag is set before the result is parsed, so IsCompleted is already
            // true while handlers are running.
            OnRequestCompletedImpl(e);


        }

        #endregion // Event handlers


        /// <summary>
        /// Implements the body of an MDX request completed event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        private void OnRequestCompletedImpl(UploadStringCompletedEventArgs e)
        {
            T result = default(T);
            Exception executionException = null;
            Exception caughtException = null;

            // When cancelled or in error, e.Result is not read because WebClient throws on access;
            // result stays null.
            if (!e.Cancelled && e.Error == null)
            {
                try
                {
                    // Each Element call below returns null when the element is missing, and the
                    // next member access then throws; that exception ends up in caughtException.
                    XDocument xmlaResponse = XDocument.Parse(e.Result);

                    // Soap-Envelope element
                    XElement envelope = xmlaResponse.Element(
                        XName.Get("Envelope", "http://schemas.xmlsoap.org/soap/envelope/"));

                    // Body element
                    XElement bodyResponse = envelope.Element(
                        XName.Get("Body", "http://schemas.xmlsoap.org/soap/envelope/"));

                    XElement faultResponse = bodyResponse.Element(
                        XName.Get("Fault", "http://schemas.xmlsoap.org/soap/envelope/"));

                    if (faultResponse != null)
                    {
                        // Deserialize the fault element
                        XmlaSoapFaultXmlTypeSerializer xmlaSoapFaultXmlTypeSerializer = new XmlaSoapFaultXmlTypeSerializer();
                        XmlaSoapFault soapFault = xmlaSoapFaultXmlTypeSerializer.Deserialize(faultResponse);

                        // A SOAP fault is reported as the error with a null result; FaultCode
                        // construction throws on an empty code, which is then caught below.
                        executionException = new FaultException<XmlaSoapFault> (soapFault, new FaultReason(soapFault.FaultString), new FaultCode(soapFault.FaultCode));
                    }
                    else
                    {
                        /**
                         * Common format:
                         *  *Envelope
                         *      |- *Header
                         *		|- *Body
                         *			|- *MethodResponse
                         *				|- *returns
                         **/

                        #region Xmla Method Specific Responses


                        if (typeof(T) == typeof(DiscoverResponseResult))
                        {
                            #region Discover Response
                            // Response from XMLA method (e.g. discover|execute)
                            XElement methodResponse = bodyResponse.Element(
                                XName.Get("DiscoverResponse", "urn:schemas-microsoft-com:xml-analysis"));

                            // Return value from the XMLA method response (e.g. discover|execute)
                            XElement methodReturn = methodResponse.Element(
                                XName.Get("return", "urn:schemas-microsoft-com:xml-analysis"));

                            // The actual Xmla results as an XML root element
                            XElement rootElement = methodReturn.Element(
                                XName.Get("root", "urn:schemas-microsoft-com:xml-analysis:rowset"));


                            /**
                            * sample output
                            *
                            * <m_xmlaResult>
                            *	<xs:schema></xs:schema>
                            *	<root></root>
                            *	<Session xmlns="urn:schemas-microsoft-com:xml-analysis">
                            *		<SessionId>minypm2wa1wvgngyf12qrob4</SessionId>
                            *	</Session>
                            * </m_xmlaResult>
                            * */
                            DiscoverResponseResult discoverResult = new DiscoverResponseResult();
                            discoverResult.Return = rootElement;

                            result = discoverResult as T;
                            #endregion // Discover Response
                        }


                        // A T other than the two result types leaves result null, and a session
                        // element would then throw when SessionId is set.
                        if (typeof(T) == typeof(ExecuteResponseResult))
                        {
                            #region Execution Response

                            // Response from XMLA method (e.g. discover|execute)
                            XElement methodResponse = bodyResponse.Element(
                                XName.Get("ExecuteResponse", "urn:schemas-microsoft-com:xml-analysis"));

                            // Return value from the XMLA method response (e.g. discover|execute)
                            XElement methodReturn = methodResponse.Element(
                                XName.Get("return", "urn:schemas-microsoft-com:xml-analysis"));

                            // The actual Xmla results as an XML root element
                            XElement rootElement = methodReturn.Element(
                                XName.Get("root", "urn:schemas-microsoft-com:xml-analysis:mddataset"));

                            /**
                            * sample output
                            *
                            * <m_xmlaResult>
                            *	<Axes></Axes>
                            *	<CellData></CellData>
                            *	<QueryId xmlns="urn:schemas-microsoft-com:xml-analysis">278879383</QueryId>
                            * </m_xmlaResult>
                            * */
                            ExecuteResponseResult executionResult = new ExecuteResponseResult();
                            executionResult.Return = rootElement;

                            result = executionResult as T;
                            #endregion // Execution Response
                        }

                        #endregion // Xmla Method Specific Responses

                        #region Session Deserialization

                        // NOTE: Need respective session deserializing via
                        // Session object, that way we can store the SessionId
                        // in the client and pass it back to the Xmla provider.
                        Session xmlaSession = null;

                        // This looks for Session at the document root, where the root element is
                        // the Envelope, so the search for it there finds nothing.
                        XElement sessionElement = xmlaResponse.Element(
                                XName.Get("Session", "urn:schemas-microsoft-com:xml-analysis"));

                        if (sessionElement != null)
                        {
                            XmlSerializer sessionSerializer = new XmlSerializer(
                                typeof(Session));

                            xmlaSession = sessionSerializer.Deserialize(
                                new System.IO.StringReader(sessionElement.ToString())) as Session;
                        }

                        if (xmlaSession != null)
                        {
                            // OUTPUT: Get `Session ID` from xmla response.
                            result.SessionId = xmlaSession.SessionId;

                        }

                        #endregion // Session Deserialization
                    }
                }
                catch (Exception ex)
                {
                    // A parse or navigation failure takes precedence over any fault exception
                    // built earlier.
                    caughtException = ex;
                }
            }

            if (caughtException == null)
            {
                // The transport error is preferred; otherwise the SOAP fault, or null on success.
                caughtException = e.Error == null ? executionException : e.Error;
            }

            RequestCompletedEventArgs<T> myCompletedEventArgs = new RequestCompletedEventArgs<T>(
                result,
                caughtException,
                e.Cancelled,
                e.UserState);

            // The event is raised on whichever thread WebClient raised its completion on.
            this.OnRequestCompleted(myCompletedEventArgs);
        }
	}

	/// <summary>
	/// The class name and the property name must match the Session and SessionId element names for
	/// XmlSerializer to map them.
	/// </summary>
	internal class Session 
    {
        public string SessionId { get; set; }
    }
}
