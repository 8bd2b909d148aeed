/*
 * Builds a small library archive on disk, unpacks it into a working folder and checks the unpacked
 * screen part. It then proves the unpacker has let go of the library file by opening that file
 * exclusively and deleting it.
 */
using System;
using System.IO;
using Infragistics.Compression;
using Infragistics.Prototypes.Services.ScreenpartLibraries;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class LibraryUnpackerTests
    {
        [Fact]
        public void UnpackedLibraryFileCanBeDeleted()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var library = Path.Combine(folder, "parts.library");
            var zip = new ZipFile();
            zip.Entries.Add(ZipEntry.CreateFile("parts.proj", "", "<Project />"));
            // The screen part goes under a parts folder, the path the assert reads back from
            // WorkingDirectory.
            zip.Entries.Add(ZipEntry.CreateFile("button.screenpart", "parts", "<ScreenPart />"));
            using (var file = File.Create(library)) zip.Save(file);

            using (var unpacker = new LibraryUnpacker(Path.Combine(folder, "tmp")))
            {
                Assert.True(unpacker.TryUnpackLibrary(library));
                Assert.Equal("<ScreenPart />", File.ReadAllText(Path.Combine(unpacker.WorkingDirectory, "parts", "button.screenpart")));
            }

            // Linux deletes open files: a lock left by the archive shows when the file is opened alone.
            using (File.Open(library, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            File.Delete(library);
            Assert.False(File.Exists(library));
            // The recursive delete also removes the unpacker's tmp folder.
            Directory.Delete(folder, true);
        }
    }
}
