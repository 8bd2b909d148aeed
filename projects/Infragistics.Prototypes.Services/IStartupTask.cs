using System;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// A task that runs after the splash, one at a time: Execute starts it and Ended says it is done.
    /// </summary>
    public interface IStartupTask
    {
        event EventHandler Ended;

        void Execute();
    }
}
