namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Marks a service that the engine's service model discovers through MEF, under the service type given in its
    /// "ServiceType" export metadata.
    /// </summary>
    public interface IEngineService
    {
    }
}
