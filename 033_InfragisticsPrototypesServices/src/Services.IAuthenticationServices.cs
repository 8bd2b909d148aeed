/*
 * Callback-based log on, log off and current-user lookup, plus an event raised when the
 * authenticated user changes.
 */
using System;
using Infragistics.Prototypes.Services.Impl.Authentication;

namespace Infragistics.Prototypes.Services
{
    public interface IAuthenticationServices
    {
        void LogOn(String userName, String password, Action<Boolean> callback);
        void LogOff(Action callback);
        void GetAuthenticatedUser(Action<String> callback);

        event EventHandler<AuthenticatedUserEventArgs> AuthenticatedUserChanged;
    }
}
