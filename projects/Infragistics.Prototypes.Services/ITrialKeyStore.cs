using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// The trial extension keys known to a trial extender, with how often each has been used.
    /// </summary>
    public interface ITrialKeyStore
    {
        TrialExtenderResult GetKeyInfo(string extensionKey);

        int IncreaseUsageCount(string extensionKey);
    }
}
