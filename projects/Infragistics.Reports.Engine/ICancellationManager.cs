namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// The cancellation state of the running processing.
    /// </summary>
    internal interface ICancellationManager : IEngineService
    {
        bool IsCanceled { get; }

        void Cancel();
    }
}
