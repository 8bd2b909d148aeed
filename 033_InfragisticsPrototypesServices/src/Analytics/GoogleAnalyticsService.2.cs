/*
 * Registers Google Analytics as an application service. During StartService it composes the Log
 * delegate through MEF (the Managed Extensibility Framework) and hands that delegate to
 * AnalyticsTracker. Events therefore flow from AnalyticsTracker through AnalyticsTrackerImpl to
 * Log. Start and stop are passed on to an inner WebAnalyticsService only when isolated storage is
 * available.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO.IsolatedStorage;
using System.Windows;
using Google.WebAnalytics;
using Microsoft.WebAnalytics;
using Microsoft.WebAnalytics.Behaviors;
using Microsoft.WebAnalytics.Data;
using Application = System.Windows.Application;

namespace Infragistics.Prototypes.Services.Analytics
{
    public class GoogleAnalyticsService : IApplicationService
    {
        private readonly GoogleAnalytics _googleAnalytics;
        private readonly IApplicationService _innerService;

        public GoogleAnalyticsService()
        {
            _googleAnalytics = new GoogleAnalytics();
            // The TimeSpan arguments are days, hours, minutes and seconds, so a session lasts 8
            // hours.
            _googleAnalytics.SessionLength = new TimeSpan(0, 8, 0, 0);

            // Page tracking is off and this Google Analytics instance is the only registered
            // service, so only explicitly tracked events are sent.
            _innerService = new WebAnalyticsService
            {
                IsPageTrackingEnabled = false,
                Services =
                {
                    _googleAnalytics
                }
            };
        }

        public string WebPropertyId
        {
            set { _googleAnalytics.WebPropertyId = value; }
            get { return _googleAnalytics.WebPropertyId; }
        }

        [Import("Log")]
        public Action<AnalyticsEvent> Log { get; set; }

        public void StartService(ApplicationServiceContext context)
        {
            //Initializing composition
            CompositionHost.Initialize(
                new AssemblyCatalog(Application.Current.GetType().Assembly),
                new AssemblyCatalog(typeof(AnalyticsEvent).Assembly),
                new AssemblyCatalog(typeof(TrackAction).Assembly));

            // Fills Log from the three catalogs above. This must happen before ConfigureTracker,
            // which captures whatever delegate Log holds at that moment.
            CompositionInitializer.SatisfyImports(this);
            AnalyticsTracker.ConfigureTracker(Log);

            // AnalyticsTracker is configured even when isolated storage is unavailable; only the
            // inner service is skipped.
            if (IsolatedStorageFile.IsEnabled)
            {
                _innerService.StartService(context);
            }
        }

        public void StopService()
        {
            if (IsolatedStorageFile.IsEnabled)
            {
                _innerService.StopService();
            }
        }

        /// <summary>
        /// Each call appends two more custom variables, so calling it twice leaves two entries for
        /// each property name.
        /// </summary>
        public void ConfigureUserInformation(string installationId, string sessionId)
        {
            _googleAnalytics.CustomVariables.Add(new PropertyValue()
            {
                PropertyName = "InstallationId",
                Value = installationId
            });

            _googleAnalytics.CustomVariables.Add(new PropertyValue()
            {
                PropertyName = "SessionId",
                Value = sessionId
            });
        }
    }
}
