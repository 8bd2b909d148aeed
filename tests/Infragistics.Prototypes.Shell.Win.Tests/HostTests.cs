/*
 * Checks pieces of the Windows host: a settings file round trip, port selection through a per-user
 * registry key, the local resource server's answers and the refusal of an unsigned executable.
 * Each test uses its own temp path, registry key or free port, and the registry key is removed in
 * finally.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Infragistics.Prototypes.Shell.Win;
using Infragistics.Prototypes.Shell.Win.Server;
using Microsoft.Win32;
using Xunit;

namespace Infragistics.Prototypes.Shell.Win.Tests
{
    public class HostTests
    {
        [Fact]
        public void SettingsAreWrittenAndReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "win.settings");
            var settingsFile = new SettingsFile(file, true);
            // Neither the file nor its GUID folder exists yet, so the read-back below shows that
            // storing creates them.
            Settings settings = settingsFile.Read();
            settings.ScreenLocation = new Point(10, 20);
            settings.ScreenMaximized = false;
            settings.HostServerPort = 8123;
            settingsFile.Store(settings);

            // A second SettingsFile over the same path reads what the first stored.
            Settings read = new SettingsFile(file).Read();

            Assert.Equal(new Point(10, 20), read.ScreenLocation);
            Assert.False(read.ScreenMaximized);
            Assert.Equal(8123, read.HostServerPort);
            // ScreenSize was never set, so it reads back as Size.Empty.
            Assert.Equal(Size.Empty, read.ScreenSize);
            Assert.Equal("[Config]", File.ReadAllLines(file)[0]);
        }

        [Fact]
        public void PortChoiceStartsFromTheStoredPortAndStoresANewOne()
        {
            string key = @"Software\HostTests\" + Guid.NewGuid().ToString("N");
            try
            {
                // With a new key nothing is stored, so the callback sees 0 and maps it to
                // DefaultPort, which SelectOpenPort returns.
                Assert.Equal(AppConfig.DefaultPort, Ports.SelectOpenPort(key, "Port", port => port == 0 ? AppConfig.DefaultPort : port));
                int asked = -1;
                // On the same key the callback must now be handed DefaultPort, the stored value,
                // which the assignment returns unchanged.
                Assert.Equal(AppConfig.DefaultPort, Ports.SelectOpenPort(key, "Port", port => asked = port));
                Assert.Equal(AppConfig.DefaultPort, asked);
            }
            finally
            {
                // false means no error if the key was never created.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void ResourceServerAnswersTheHostPageNamedResourcesAndUnknownOnes()
        {
            using (IServerHttp server = ResourceServerHttp.Create(FreePort()))
            using (var client = new WebClient())
            {
                string page = client.DownloadString(server.RootUri);
                // The host page must name the ClientBin path under the server's own root and carry
                // the quoted win value.
                Assert.Contains(server.RootUri + "ClientBin/", page);
                Assert.Contains("\"win\"", page);

                byte[] icon = client.DownloadData(new Uri(server.RootUri, "/images/Application.ico"));
                // Only the first four bytes of the icon are compared with a fixed header.
                Assert.Equal(new byte[] { 0, 0, 1, 0 }, new[] { icon[0], icon[1], icon[2], icon[3] });

                var error = Assert.Throws<WebException>(() => client.DownloadString(new Uri(server.RootUri, "/scripts/unknown.js")));
                // An unknown script path must answer NotFound, which WebClient raises as a
                // WebException.
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
            }
        }

        [Fact]
        public void AnUnsignedUpdateIsRefused()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 0x4D, 0x5A, 0, 0 });
            // The file holds four bytes and no signature, so IsValidCertificate must answer the
            // string false.
            Assert.Equal("false", new NativeInterface(null).IsValidCertificate(file));
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port, which is read back and released for
        /// the caller.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
