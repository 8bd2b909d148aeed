/*
 * Checks that ShellServices returns the very list the sharing services give for a signed-in user's
 * libraries and favorites. Sharing serves ISharingServices through a RealProxy: every call on its
 * transparent proxy reaches Invoke, which answers two method names with completed tasks.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Shell.Services;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class UserLibrariesTests
    {
        [Fact]
        public async Task TheDownloadDialogGetsTheUsersLibrariesAndFavorites()
        {
            // As DownloadFromCommunityViewModel.LoadUserData asks the Shell for a signed-in user's private libraries.
            var sharing = new Sharing();
            // Only the event aggregator and the sharing services are given and the rest are null,
            // so this call must need nothing else.
            var shell = new ShellServices(null, null, null, null, null, new EventAggregator(), null, null,
                (ISharingServices)sharing.GetTransparentProxy(), null, null, null, null);

            // Assert.Same wants the very list instance, so ShellServices must pass the result
            // through rather than build a new one.
            Assert.Same(sharing.LibrariesAndFavorites, await shell.GetUserSharedLibrariesAndFavorites());
        }

        // The sharing services of a signed-in user: the shares they made, and their libraries and favorites.
        private sealed class Sharing : RealProxy
        {
            public readonly IEnumerable<IRemoteShare> Shares = new List<IRemoteShare>();
            /// <summary>
            /// A separate list from Shares, so Same fails if the other method's result comes back.
            /// </summary>
            public readonly IEnumerable<IRemoteShare> LibrariesAndFavorites = new List<IRemoteShare>();

            public Sharing() : base(typeof(ISharingServices)) { }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var shares = call.MethodName == nameof(ISharingServices.GetUserShares) ? Shares
                    : call.MethodName == nameof(ISharingServices.GetUserSharedLibrariesAndFavorites) ? LibrariesAndFavorites : null;
                // Any other method name gives null, so an unexpected call fails the test here.
                Assert.NotNull(shares);
                // The completed task is the call's return value, with no out arguments.
                return new ReturnMessage(Task.FromResult(shares), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
