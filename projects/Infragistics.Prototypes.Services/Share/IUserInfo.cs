using System;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// The public profile of a user of the share server.
    /// </summary>
    public interface IUserInfo
    {
        string UserName { get; }
        string DisplayName { get; }
        Uri AvatarUrl { get; }
    }
}
