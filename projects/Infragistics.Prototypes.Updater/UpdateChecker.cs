/*
 * Fetches the version-info XML from the update server and hands the stream to the updater core for
 * parsing. Results reach the caller through a single callback: null after an HTTP error or a
 * timeout, otherwise whatever ParseVersionInfoXml passes on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Prototypes.Updater.Extensions;

namespace Infragistics.Prototypes.Updater
{
    public class UpdateChecker
    {
        private const string VersionInfoFile = "versioninfo.xml";
        private readonly string _url;
        private readonly IUpdaterCore _updaterCore;
        /// <summary>
        /// Overwritten by each call and read later by that request's handlers, so it always
        /// reflects the most recent call.
        /// </summary>
        private bool _invokedFromStartup;
        private IUpdateDialogsManager _updateDialogsManager;

        public UpdateChecker(IUpdaterCore updaterCore, IUpdateDialogsManager updateDialogsManager, string url)
        {
            // The base URL must end with a separator. For example, "base/" becomes
            // "base/versioninfo.xml".
            _url = url + VersionInfoFile;
            _updaterCore = updaterCore;
            _updateDialogsManager = updateDialogsManager;
        }

        public void GetLatestVersions(bool invokedFromStartup, Action<IEnumerable<UpdateItem>> callback)
        {
            _invokedFromStartup = invokedFromStartup;

            // The tick count makes each request URL unique, so a cache cannot answer with an older
            // copy of the file.
            var uri = new Uri(_url + "?cachebuster=" + DateTime.Now.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));

            var client = new TimedWebClient();
            client.OpenReadCompleted += (sender, e) =>
            {
                // A cancelled read comes from the timeout, which has already reported null through
                // the timeout action. Returning here keeps the callback from running twice.
                if (e.Cancelled)
                {
                    return;
                }
                if (e.Error != null)
                {
                    if (!_invokedFromStartup)
                    {
                        _updateDialogsManager.ShowConnectionErrorDialog();
                    }
                    callback(null);
                    return;
                }
                _updaterCore.ParseVersionInfoXml(e.Result, callback);
            };

            client.OpenReadAsync(uri, () =>
            {
                if (!_invokedFromStartup)
                {
                    _updateDialogsManager.ShowConnectionErrorDialog();
                }
                callback(null);
            });
        }
    }
}
