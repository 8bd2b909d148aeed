/*
 * Runs a user-started update check against a local HTTP feed that serves one request advertising
 * the version already running. It checks that the updater shows the busy status, then the
 * no-update dialog, and reports its result code. ApplicationUpdater's private fields are set by
 * reflection to a core, a recording dialogs manager and a checker aimed at the local feed, and a
 * ManualResetEventSlim waits for the callback.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Infragistics.Prototypes.Updater;
using Xunit;

namespace Infragistics.Prototypes.Updater.Tests
{
    public class ApplicationUpdaterTests
    {
        [Fact]
        public void AUserStartedCheckShowsItsStatusAndFindsNoNewerVersion()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The port is found free with a TcpListener and released so HttpListener can take it
            // as its prefix.
            string url = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            using (var server = new HttpListener { Prefixes = { url } })
            {
                server.Start();
                // Only one request is served; the reply is an RSS item whose version equals
                // CurrentVersion.
                server.BeginGetContext(r =>
                {
                    var response = server.EndGetContext(r).Response;
                    byte[] feed = Encoding.UTF8.GetBytes("<rss><item><version>5.1.2</version><releaseNotes>Notes</releaseNotes></item></rss>");
                    response.OutputStream.Write(feed, 0, feed.Length);
                    response.Close();
                }, null);

                // Init builds the WPF dialogs manager, which Mono can't load: the same parts are set over a recording one.
                var core = new UpdaterCore { CurrentVersion = new Version(5, 1, 2), LogError = (e, m) => { } };
                var dialogs = new RecordingDialogs();
                var updater = new ApplicationUpdater();
                Set(updater, "_updaterCore", core);
                Set(updater, "_updateDialogsManager", dialogs);
                // The checker shares the same core and dialogs, so everything it shows lands in
                // dialogs.Calls.
                Set(updater, "_updateChecker", new UpdateChecker(core, dialogs, url));
                int result = 0;
                var done = new ManualResetEventSlim();

                updater.CheckForUpdate(false, code => { result = code; done.Set(); });

                // Waits up to ten seconds, so a check that never calls back fails here rather than
                // hanging.
                Assert.True(done.Wait(10000));
                // The exact list shows busy started with its status text, then the no-update
                // dialog, with no stop, error or update calls.
                Assert.Equal(new[] { "busy: Checking for updates...", "no updates" }, dialogs.Calls);
                Assert.Equal(1004, result);
            }
        }

        /// <summary>
        /// GetField returns null for a wrong name, and SetValue on it then throws, so a renamed
        /// field fails the test.
        /// </summary>
        private static void Set(ApplicationUpdater updater, string field, object value)
        {
            typeof(ApplicationUpdater).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(updater, value);
        }

        private class RecordingDialogs : IUpdateDialogsManager
        {
            /// <summary>
            /// Each dialog method appends a short tag, so the test can compare the exact order of
            /// calls.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public void StopBusyIndicator() { Calls.Add("stop"); }
            public void ShowNoUpdateAvailableDialog() { Calls.Add("no updates"); }
            public void ShowConnectionErrorDialog() { Calls.Add("connection error"); }
            public void ShowInvalidHashDialog() { Calls.Add("invalid hash"); }
            public void StartBusyIndicator(string status) { Calls.Add("busy: " + status); }
            public void ShowUpdateAvailableDialog(UpdateExperience experience, IEnumerable<UpdateItem> versions, Action<YesNoResultEventArgs> callback) { Calls.Add("updates"); }
            public void ShowUpdateReadyDialog(UpdateExperience experience, Action<YesNoResultEventArgs> callback) { Calls.Add("ready"); }
        }
    }
}
