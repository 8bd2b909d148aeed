using System;
using System.Reflection;
using Infragistics.Prototypes.Services.Update;
using Xunit;
using UpdaterStatus = Infragistics.Prototypes.Updater.UpdateDownloadStatus;

namespace Infragistics.Prototypes.Services.Tests
{
    public class UpdateCheckTests
    {
        [Fact]
        public void ANewerVersionDownloadedByTheUpdaterIsOwnedByTheShellsCheck()
        {
            // 063's ApplicationUpdater answers once, after downloading the newer version that its feed offered.
            var check = NewCheck();
            var reached = Answer(check, (int)UpdaterStatus.Succeeded);
            Assert.Same(check, reached.Item1);
            Assert.Equal(UpdateDownloadStatus.UpdateDownloaded, reached.Item2);
        }

        [Fact]
        public void NoNewerVersionReachesTheShellAsNoUpdate()
        {
            // 063's ApplicationUpdater answers Canceled when its feed offers no newer version; the last check hands it on.
            var check = NewCheck();
            var reached = Answer(check, (int)UpdaterStatus.Canceled);
            Assert.Same(check, reached.Item1);
            Assert.Equal(UpdateDownloadStatus.NoUpdateAvailable, reached.Item2);
        }

        private static UpdateCheck NewCheck()
        {
            return new UpdateCheck("http://localhost/", "Infragistics.Prototypes.Updater.dll", updater => { }, new Version(5, 1, 0));
        }

        /// <summary>
        /// What UpdateCheck.CheckForUpdatesInternal hands the updater as its callback (result => _currentState(result)),
        /// called with the updater's answer; the call itself runs on the UI dispatcher, which Mono (no PresentationFramework) lacks.
        /// </summary>
        private static Tuple<UpdateCheck, UpdateDownloadStatus> Answer(UpdateCheck check, int updaterResult)
        {
            Tuple<UpdateCheck, UpdateDownloadStatus> reached = null;
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(UpdateCheck).GetField("_externalChangeCallback", flags)
                .SetValue(check, new Action<UpdateCheck, int>((selected, status) => reached = Tuple.Create(selected, (UpdateDownloadStatus)status)));
            ((Action<int>)typeof(UpdateCheck).GetField("_currentState", flags).GetValue(check))(updaterResult);
            Assert.NotNull(reached);
            return reached;
        }
    }
}
