namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Finds the implementation of a service that was not registered beforehand.
    /// </summary>
    internal interface IServiceModelResolver : IEngineService
    {
        bool Resolve<TService>(out TService service);
    }
}
