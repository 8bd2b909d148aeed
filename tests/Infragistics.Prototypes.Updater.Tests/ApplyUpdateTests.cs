/*
 * Checks that installing an update puts a file listed under a manifest subfolder into that
 * subfolder of the application folder. It builds temporary app and update folders, parses a
 * one-entry manifest through GetFilesToDownload, writes the downloaded content by hand at the
 * entry's FinalPath, then calls ApplyUpdate and inspects the app folder. Every error reported
 * through LogError is collected, so the test can assert that none occurred.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Infragistics.Prototypes.Updater;
using Xunit;

namespace Infragistics.Prototypes.Updater.Tests
{
    public class ApplyUpdateTests
    {
        [Fact]
        public void AFileOfASubfolderInTheManifestIsInstalledInThatSubfolder()
        {
            // A release with one file under "plugins", downloaded into the update folder, then installed.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string app = Path.Combine(root, "app"), update = Path.Combine(root, "update");
            Directory.CreateDirectory(app);
            Directory.CreateDirectory(update);
            var errors = new List<string>();
            // LogError records each error into the list; the remaining hooks are replaced by
            // no-ops.
            var core = new UpdaterCore
            {
                UpdateFolder = update, LogFolder = root, ApplicationBinariesPath = app,
                LogInfo = (format, args) => { }, LogError = (e, m) => errors.Add(m + ": " + e.Message),
                WriteFile = (path, text, encoding) => { }, ExecuteBatchFile = path => { }, ExitApplication = () => { }
            };
            // OutDir ends with the platform's separator, so the expected target is
            // app/plugins/Plugin.dll on any OS.
            string outDir = "plugins" + Path.DirectorySeparatorChar;
            var manifest = "<Manifest><File Name=\"Plugin.dll\" OutDir=\"" + outDir + "\" Checksum=\"0\" /></Manifest>";
            var files = core.GetFilesToDownload(app, new MemoryStream(Encoding.UTF8.GetBytes(manifest)));
            // The test writes the file itself at FinalPath in the update folder, so ApplyUpdate
            // has content to move without any download.
            files[0].FinalPath = Path.Combine(update, "Plugin.dll");
            File.WriteAllText(files[0].FinalPath, "new");

            try
            {
                core.ApplyUpdate(files, app);
            }
            catch (TypeLoadException)
            {
                // The relaunch after the install asks EnvironmentHelper.IsMac, which reads WPF's Application; Mono has none.
            }

            Assert.Empty(errors);
            Assert.Equal("new", File.ReadAllText(Path.Combine(app, "plugins", "Plugin.dll")));
            // The file must not also land at the application root, which would mean OutDir had
            // been ignored.
            Assert.False(File.Exists(Path.Combine(app, "Plugin.dll")));
            Directory.Delete(root, true);
        }
    }
}
