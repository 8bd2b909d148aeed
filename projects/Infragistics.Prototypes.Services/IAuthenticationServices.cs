using System;
using Infragistics.Prototypes.Services.Impl.Authentication;

namespace Infragistics.Prototypes.Services 
{
    /// <summary>
    /// Service that is use to manage the authentication
    /// </summary>
    public interface IAuthenticationServices
    {
        /// <summary>
        /// Each operation reports its outcome through the callback and returns nothing, so callers
        /// must not expect a result when the call returns.
        /// </summary>
        void LogOn(string userName, string password, Action<bool> callback);

        void LogOff(Action callback);

        void GetAuthenticatedUser(Action<string> callback);

        /// <summary>
        /// Fires when authenticated user has changed.
        /// </summary>
        event EventHandler<AuthenticatedUserEventArgs> AuthenticatedUserChanged;
    }
}
