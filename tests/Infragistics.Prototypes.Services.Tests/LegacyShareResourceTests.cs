using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Infragistics.Prototypes.Services.Share.LegacyVersion;
using ShareServer;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class LegacyShareResourceTests
    {
        [Fact]
        public async Task ALegacyShareResourceIsReadFromItsStart()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var zip = new byte[] { 0x50, 0x4B, 0x05, 0x06, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
            File.WriteAllBytes(Path.Combine(folder, "garden.zip"), zip);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var root = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();

            using (new ShareServerHost(root, folder))
            {
                // As a share's thumbnail is fetched from the legacy server, with no password; its reader reads the stream as given.
                var services = new LegacySharingServices(null, null, null, null);
                var fetched = new MemoryStream();
                (await services.GetShareReource(new Uri(root + "api/1/shares/garden"), null)).CopyTo(fetched);
                Assert.Equal(zip, fetched.ToArray());
            }
            Directory.Delete(folder, true);
        }
    }
}
