using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Asks the trial extension server to extend the trial with a key; the reply is the server's text.
    /// </summary>
    public interface ITrialExtenderServiceClient
    {
        Task<string> ExtendTrialAsync(string extensionKey);
    }
}
