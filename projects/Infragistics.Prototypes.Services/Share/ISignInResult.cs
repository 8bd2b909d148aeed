namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// The answer of the share server to a sign-in: the session token and user name when it succeeded.
    /// </summary>
    public interface ISignInResult
    {
        bool Success { get; }
        string Username { get; }
        string Token { get; }
    }
}
