/*
 * Checks that asking for an image beside a screen file that belongs to no project does not throw.
 * The page is tied to a screen path in a fresh temp folder through its File source and DocRef, and
 * the image is asked for by a reference relative to it.
 */
using System;
using System.IO;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services.FileSystem;
using Infragistics.Prototypes.Services.Impl;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Tests
{
    public class ImageServicesTests
    {
        [Fact]
        public void AnImageOfAScreenThatNoProjectHoldsIsLookedUpWithoutAProject()
        {
            var session = ShellSession.Start();
            var images = new ImageServices(() => session.Environment, new MemorySystemMonitor(), session.Events);
            // A loose screen with its image beside it, the screen's file in no project.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var screenPath = Path.Combine(folder, "Home.screen");
            // Only four bytes are written: the test checks that the lookup does not throw, not
            // what bitmap it returns.
            System.IO.File.WriteAllBytes(Path.Combine(folder, "logo.png"), new byte[] { 137, 80, 78, 71 });
            var page = new Page();
            File.SetSource(page, File.Create(screenPath));
            DocRef.SetDocumentId(page, new DocRef(screenPath));

            // Record.Exception returns anything GetBitmapImage throws, or null, so the assert can
            // report it.
            var thrown = Record.Exception(() => images.GetBitmapImage(new DocRef("logo.png"), page, null));

            Assert.Null(thrown);
        }
    }
}
