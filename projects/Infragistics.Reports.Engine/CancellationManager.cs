/*
 * A one-way flag exported as the engine's cancellation service: Cancel sets it and nothing resets
 * it. The field is volatile, so other threads reading IsCanceled see the change.
 */
namespace Infragistics.Reports.Engine
{
    using System.ComponentModel.Composition;

    /// <summary>
    /// Holds the cancellation state of the session's processing.
    /// </summary>
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(ICancellationManager))]
    internal class CancellationManager : ICancellationManager
    {
        private volatile bool _canceled;

        public bool IsCanceled
        {
            get { return this._canceled; }
        }

        public void Cancel()
        {
            this._canceled = true;
        }
    }
}
