/*
 * Shares a prototype and a screen part library to two local folders through OwnServerHtmlClient
 * and checks that each is written in its own form. HtmlPage is attached to a window whose callback
 * answers only GetHtmlResourcesFolder, and it is detached in finally even if a share throws. The
 * prototype folder must get Index.html with the screen text and thumbnails under thumbs, while the
 * library folder must hold only ShopParts.library. ShopContent gives both clients the same fixed
 * project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Browser;
using Infragistics.Compression;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Shell.ProjectHome;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class OwnServerShareTests
    {
        [Fact]
        public async Task APrototypeAndALibrarySharedToAFolderAreEachWrittenAsTheirKind()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var prototype = Path.Combine(folder, "Prototype");
            var library = Path.Combine(folder, "Library");
            // As the host answers the page's call for the player's resources: their assembly beside the application (NativeHost).
            HtmlPage.Attach(new HtmlWindow((name, args) => name == "GetHtmlResourcesFolder" ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Infragistics.Prototypes.Player.Html.dll") : null), null);
            try
            {
                // As SharingServices.OwnServerShare: AppInitializer's factory makes the client with the kind it hands
                // (Documents or ScreenpartLibrary), the share is created, then its thumbnails added.
                var client = new OwnServerHtmlClient(prototype, "ShopParts", ShareKind.Documents);
                await client.CreateShare(new ShopContent(), new ShareOptions());
                await client.AddThumbnail("Home.screen", "thumb.png", new byte[] { 1 });
                // Same name and content but another kind and folder, so only the kind decides the
                // different output checked below.
                client = new OwnServerHtmlClient(library, "ShopParts", ShareKind.ScreenpartLibrary);
                await client.CreateShare(new ShopContent(), new ShareOptions());
                await client.AddThumbnail("Header.screenpart", "thumb.png", new byte[] { 1 });
            }
            finally
            {
                HtmlPage.Detach();
            }

            // The prototype's Index.html must carry the screen text that GetProjectContent gives
            // for Home.screen.
            Assert.Contains("<Page />", File.ReadAllText(Path.Combine(prototype, "Index.html")));
            Assert.True(File.Exists(Path.Combine(prototype, "thumbs", "Home.screen", "thumb.png")));
            // A prototype share writes no library file, although it has the same name.
            Assert.False(File.Exists(Path.Combine(prototype, "ShopParts.library")));
            // GetFileSystemEntries lists files and folders alike, so the library folder must hold
            // the library file and no thumbs folder or other output.
            Assert.Equal(new[] { Path.Combine(library, "ShopParts.library") }, Directory.GetFileSystemEntries(library));
            Directory.Delete(folder, true);
        }

        // What SharingServices' project content gives a share: the project and a screen as text, or packed in a zip.
        private sealed class ShopContent : IShareProjectContent
        {
            public Dictionary<string, string> GetProjectContent()
            {
                return new Dictionary<string, string> { { "project.share", "<SharedProject />" }, { "Home.screen", "<Page />" } };
            }

            /// <summary>
            /// A new stream is made on every call, so each caller reads from the start and owns
            /// disposing it.
            /// </summary>
            public Stream GetSharedProjectStream()
            {
                return new MemoryStream(Encoding.UTF8.GetBytes("<SharedProject />"));
            }

            /// <summary>
            /// limitAssetSize is ignored; the zip holds one root entry with the same screen text as
            /// GetProjectContent.
            /// </summary>
            public Stream GetProjectZipStream(bool limitAssetSize)
            {
                var zip = new ZipFile();
                zip.Entries.Add(ZipEntry.CreateFile("Home.screen", "", "<Page />"));
                var stream = new MemoryStream();
                zip.Save(stream);
                // Rewound after saving, because reading starts at the current position, which Save
                // left at the end.
                stream.Position = 0;
                return stream;
            }
        }
    }
}
