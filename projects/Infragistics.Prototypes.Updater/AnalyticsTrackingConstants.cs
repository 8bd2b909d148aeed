/*
 * Category and action names that UpdateDownloader passes to the AnalyticsTracking callback when an
 * update download starts and when it ends.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.IsolatedStorage;
using Infragistics.Prototypes.Updater.Extensions;

namespace Infragistics.Prototypes.Updater
{
    public static class AnalyticsTrackingConstants
    {
        public static readonly string CAppMenu = "Application Menu";
        public static readonly string ADownloadUpdateStart = "Download Update Start";
        public static readonly string ADownloadUpdateEnd = "Download Update End";
    }
}
