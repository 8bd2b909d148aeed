using System;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Runs a share operation and reports its errors.
    /// </summary>
    public interface IShareOperationChannel
    {
        void Execute(Func<Task> doTask, Action<int> onError = null, Action<string> onReport = null);
    }
}
