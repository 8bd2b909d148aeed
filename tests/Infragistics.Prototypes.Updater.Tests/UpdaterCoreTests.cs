/*
 * Tests UpdaterCore's parsing of the release feed and of the embedded manifest. The feed tests
 * parse a three-item RSS string with CurrentVersion set and read the items handed to the callback.
 * LogError rethrows, so a parse failure fails the test instead of only being logged. The manifest
 * test asks GetFilesToDownload to read the updater assembly's embedded manifest against an empty
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Infragistics.Prototypes.Updater;
using Xunit;

namespace Infragistics.Prototypes.Updater.Tests
{
    public class UpdaterCoreTests
    {
        /// <summary>
        /// The items are out of order, and only the first carries attributes and XML content in its
        /// notes; 5.0.2 is older than 5.1.0 but newer than 5.0.0, so whether it counts depends on
        /// CurrentVersion.
        /// </summary>
        private const string Feed = @"<rss>
  <item>
    <version>5.1.10</version>
    <date>2026-03-01</date>
    <releaseNotes disableDownload=""true"" primaryActionLink=""https://example.com/whatsnew""><Paragraph>Newest</Paragraph></releaseNotes>
  </item>
  <item>
    <version>5.0.2</version>
    <releaseNotes>Older</releaseNotes>
  </item>
  <item>
    <version>5.1.2</version>
    <releaseNotes>Newer</releaseNotes>
  </item>
</rss>";

        [Fact]
        public void FeedGivesTheNewerItemsNewestFirst()
        {
            var core = new UpdaterCore { CurrentVersion = new Version(5, 1, 0), LogError = (e, m) => { throw e; } };
            List<UpdateItem> items = null;

            // The callback copies the items with ToList at once, so the assertions below work on a
            // fixed list.
            core.ParseVersionInfoXml(new MemoryStream(Encoding.UTF8.GetBytes(Feed)), found => items = found.ToList());

            // With CurrentVersion 5.1.0, 5.0.2 is dropped and 5.1.10 comes before 5.1.2, so
            // versions are compared as numbers; sorting the strings in descending order would put
            // 5.1.2 first.
            Assert.Equal(new[] { "5.1.10", "5.1.2" }, items.Select(i => i.Version));
            Assert.Same(items[0], core.LatestVersion);
            Assert.True(items[0].DisabledDownload);
            Assert.Equal("https://example.com/whatsnew", items[0].PrimaryActionLink);
            // The release notes keep their inner XML as text, tags included.
            Assert.Equal("<Paragraph>Newest</Paragraph>", items[0].ReleaseNotes);
            Assert.Equal(new DateTime(2026, 3, 1), items[0].Date);
            Assert.False(items[1].DisabledDownload);
        }

        [Fact]
        public void FeedWithoutWhitespaceGivesTheSameVersionsAsIndented()
        {
            string[] indented = Versions(Feed);
            // Versions uses CurrentVersion 5.0.0, which lets all three items through, 5.0.2
            // included.
            Assert.Equal(3, indented.Length);
            // Removing the whitespace between tags must change nothing in the version, date or
            // notes of any item.
            Assert.Equal(indented, Versions(Regex.Replace(Feed, @">\s+<", "><")));
        }

        [Fact]
        public void TheDownloaderFindsTheReleaseFilesInTheUpdatersManifest()
        {
            // As UpdateDownloader.GetFilesToDownload on Windows: the manifest embedded in the updater, against an empty application folder.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var core = new UpdaterCore { LogInfo = (format, args) => { } };

            // The manifest is read as a resource of the assembly that holds UpdateDownloader.
            var files = core.GetFilesToDownload(folder, typeof(UpdateDownloader).Assembly.GetManifestResourceStream("Infragistics.Prototypes.Updater.Manifest.xml"));

            // Only the one executable is expected, given by its path relative to the folder.
            Assert.Equal(new[] { "Infragistics.Prototypes.Shell.Win.exe" }, files.Select(f => f.RelativePath));
        }

        /// <summary>
        /// Flattens each item found with CurrentVersion 5.0.0 to its version, invariant short date
        /// and release notes, so that two feeds can be compared as string arrays.
        /// </summary>
        private static string[] Versions(string feed)
        {
            string[] versions = null;
            new UpdaterCore { CurrentVersion = new Version(5, 0, 0), LogError = (e, m) => { throw e; } }
                .ParseVersionInfoXml(new MemoryStream(Encoding.UTF8.GetBytes(feed)), found => versions = found.Select(i => i.Version + " " + i.Date.ToString("d", CultureInfo.InvariantCulture) + " " + i.ReleaseNotes).ToArray());
            return versions;
        }
    }
}
