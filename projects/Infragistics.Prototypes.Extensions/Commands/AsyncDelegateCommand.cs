using System;
using System.Threading.Tasks;


namespace Infragistics.Prototypes.Extensions.Commands
{
    /// <summary>
    /// A <see cref="DelegateCommand"/> whose action is asynchronous: Execute starts the task and returns;
    /// an exception of the task surfaces on the caller's context, as an event handler's would.
    /// </summary>
    public class AsyncDelegateCommand : DelegateCommand
    {
        public AsyncDelegateCommand(Func<Task> execute)
            : base(async () => await execute())
        {
        }
    }
}
