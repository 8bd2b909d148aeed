namespace Infragistics.Prototypes.Services.Impl
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Infragistics.UX.Logging;

    using Mindscape.Raygun4Net;

    /// <summary>
    /// Implements Raygun Crash reporting.
    /// </summary>
    public class RaygunService
    {
        /// <summary>
        /// The crash reporting _client.
        /// </summary>
        private readonly RaygunClient _client;

        /// <summary>
        /// The _environment services.
        /// </summary>
        private readonly IEnvironmentServices _environmentServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="RaygunService"/> class.
        /// </summary>
        /// <param name="apiKey">
        /// The API Key needed to connect to raygun.
        /// </param>
        /// <param name="environmentServices">
        /// The environment Services used to get the crash reporting opt-in.
        /// </param>
        public RaygunService(string apiKey, IEnvironmentServices environmentServices)
        {
            _environmentServices = environmentServices;

            this._client = new RaygunClient(apiKey);

            // Reports are tied to the installation id. UserRoot must be non-null at construction.
            _client.User = environmentServices.UserRoot.InstallationId.ToString();
        }

        /// <summary>
        /// Gets or sets the remove paths function.
        /// </summary>
        public Func<string, string> RemovePathsFunc { get; set; }

        /// <summary>
        /// Gets or sets the version description, which could contain the build date time stamp
        /// and/or build number.
        /// </summary>
        public string VersionDescription { get; set; }

        /// <summary>
        /// The send.
        /// </summary>
        /// <param name="clientBuffer">
        /// The client buffer.
        /// </param>
        /// <param name="unhandledException">
        /// The unhandled exception.
        /// </param>
        public void Send(BufferWriter clientBuffer, Exception unhandledException)
        {
            // Send the traceBuffer along with the exception

            // Don't send anything if the user has opted-out of sending their installation guid.
            if (this._environmentServices.UserRoot != null && this._environmentServices.UserRoot.Profile.CollectInfo)
            {
                Dictionary<string, int> clientLog = new Dictionary<string, int>();

                // RemovePathsFunc must be set before a consented Send. The buffer entries are
                // joined with no separator.
                string clientTrace = this.RemovePathsFunc(string.Join(string.Empty, clientBuffer.Content));

                // The whole log is sent as the dictionary key with a value of 1. The header states
                // Capacity, which can be larger than the number of entries actually present.
                clientLog.Add(
                    "[Client Log Start - Last " + clientBuffer.Capacity + " entries]" + Environment.NewLine
                    + Environment.NewLine + clientTrace + Environment.NewLine + "[Client Log End]",
                    1);

                IList<string> tags = new List<string>();
                // With no VersionDescription, the tag list is sent empty.
                if (this.VersionDescription != null)
                {
                    tags.Add(VersionDescription);
                }

                // Send logs with error messages
                _client.Send(unhandledException, tags, (IDictionary)clientLog);
            }
        }
    }
}
