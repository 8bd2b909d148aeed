/*
 * Renames a screen reference whose root is a fresh temp folder that no open project holds, and
 * checks that the rename task ends as a success without an unhandled exception.
 */
using System;
using System.IO;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services.Impl;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class ReferenceRefactorTests
    {
        [Fact]
        public void ADocumentOutsideEveryOpenProjectIsRenamedWithoutAnUnhandledFailure()
        {
            var session = ShellSession.Start();
            var env = session.Environment;
            var refactor = new ReferenceRefactorServices(env.RepositoryServices, env, env.RepositoryServices.AutoRecoverServices, new DocumentTypeServices());
            // A loose screen's folder, which no open project has for its root.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var separator = Path.DirectorySeparatorChar.ToString();

            var renamed = refactor.Rename(new DocRef(separator + "Home.screen", root), new DocRef(separator + "Start.screen", root));
            session.Run(() => renamed.IsCompleted);

            // UnhandledException is checked before Succeeded, so a failure shows its cause first.
            Assert.Null(renamed.Result.UnhandledException);
            Assert.True(renamed.Result.Succeeded);
        }
    }
}
