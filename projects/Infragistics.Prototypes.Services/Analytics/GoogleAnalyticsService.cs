/*
 * Hosts the Google Analytics sender as an application lifetime service and connects it to
 * AnalyticsTracker. The constructor wraps a GoogleAnalytics instance inside a WebAnalyticsService.
 * StartService uses MEF composition to fill the Log delegate, hands that delegate to
 * AnalyticsTracker.ConfigureTracker, and starts the inner service only when isolated storage is
 * enabled. ConfigureUserInformation attaches the ids as custom variables on the Google sender.
 */
using Google.WebAnalytics;
using Microsoft.WebAnalytics;
using Microsoft.WebAnalytics.Behaviors;
using Microsoft.WebAnalytics.Data;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Services.Analytics
{
    public class GoogleAnalyticsService : IApplicationService
    {
        #region Fields
        private readonly GoogleAnalytics _googleAnalytics;
        private readonly IApplicationService _innerService;
        #endregion

        #region Properties
        /// <summary>
        /// Passes straight through to the wrapped GoogleAnalytics instance.
        /// </summary>
        public string WebPropertyId
        {
            get
            {
                return _googleAnalytics.WebPropertyId;
            }
            set
            {
                _googleAnalytics.WebPropertyId = value;
            }
        }

        /// <summary>
        /// Filled by CompositionInitializer.SatisfyImports in StartService from the export named
        /// Log, and null until then.
        /// </summary>
        [Import("Log")]
        public Action<AnalyticsEvent> Log
        {
            get;
            set;
        }
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Initializes a new instance of the GoogleAnalyticsService class.
        /// </summary>
        public GoogleAnalyticsService()
        {
            // Sessions for this sender last eight hours.
            _googleAnalytics = new GoogleAnalytics
            {
                SessionLength = TimeSpan.FromHours(8)
            };
            // Automatic page tracking is turned off, and the Google sender is the only service
            // registered with it.
            _innerService = new WebAnalyticsService
            {
                IsPageTrackingEnabled = false,
                Services =
                {
                    _googleAnalytics
                }
            };
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the IApplication service.
        /// </summary>
        /// <param name="context">The context that provides information about the dynamic environment in which an application service operates.</param>
        public void StartService(ApplicationServiceContext context)
        {
            var catalog = new AssemblyCatalog(Application.Current.GetType().Assembly);
            var catalog2 = new AssemblyCatalog(typeof(AnalyticsEvent).Assembly);
            var catalog3 = new AssemblyCatalog(typeof(TrackAction).Assembly);
            // Composition draws on three assemblies: the running application's, the one defining
            // AnalyticsEvent and the one defining TrackAction. An export named Log in any of them
            // can satisfy the import.
            CompositionHost.Initialize(catalog, catalog2, catalog3);
            CompositionInitializer.SatisfyImports(this);
            // Must come after SatisfyImports. Called earlier, the tracker would wrap a null Log
            // and drop every event.
            AnalyticsTracker.ConfigureTracker(Log);
            // Without isolated storage the inner service is not started, but the tracker above is
            // configured either way.
            if (IsolatedStorageFile.IsEnabled)
            {
                _innerService.StartService(context);
            }
        }

        /// <summary>
        /// Stops the IApplication service.
        /// </summary>
        public void StopService()
        {
            // Uses the same isolated storage check as StartService.
            if (IsolatedStorageFile.IsEnabled)
            {
                _innerService.StopService();
            }
        }

        ///<summary>
        /// Configures the user info in the GA Data. 
        ///</summary>
        public void ConfigureUserInformation(string installationId, string sessionId)
        {
            // Each call appends two more entries, so calling it again does not replace earlier
            // values.
            _googleAnalytics.CustomVariables.Add(new PropertyValue { PropertyName = "InstallationId", Value = installationId });
            _googleAnalytics.CustomVariables.Add(new PropertyValue { PropertyName = "SessionId", Value = sessionId });
        }
        #endregion
    }
}
