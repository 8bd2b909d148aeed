namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Runs the tasks registered to follow the splash, highest priority first.
    /// </summary>
    public interface IShellStartupServices
    {
        void RegisterAfterSplash(IStartupTask task, int priority);

        void Startup(bool forced = false);
    }
}
