using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Infragistics.Prototypes.Shell;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class OpenLibraryFromHostTests
    {
        [Fact]
        public void ALibraryWhoseNameHasASpaceIsImportedUnderItsNameOnDisk()
        {
            // A library opened through the Shell's OpenFile entry point, which takes the file's name escaped; the
            // Shell's App configures the portable paths first.
            Infragistics.UX.Portable.Module.Configure();
            var shell = new ImportingShell();
            var entryPoints = new ScriptableMembers((IShellServices)shell.GetTransparentProxy(), null, null, null);
            var library = Path.Combine(Path.GetTempPath(), "Shop parts.library");

            entryPoints.OpenFile(library.Replace(" ", "%20"));

            Assert.Equal(library, shell.Imported);
        }

        // The Shell's services, keeping the library it is asked to import.
        private sealed class ImportingShell : RealProxy
        {
            public string Imported;

            public ImportingShell() : base(typeof(IShellServices)) { }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Assert.Equal(nameof(IShellServices.ImportLibrary), call.MethodName);
                Imported = (string)call.Args[0];
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
