namespace Infragistics.Prototypes.Shell
{
    /// <summary>
    /// Results of IShellServices.RestoreEnvironment, which returns the number of projects it reopened.
    /// </summary>
    public static class RequestResult
    {
        public const int NoProjects = 0;
    }
}
