namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;

    /// <summary>
    /// Collects the errors logged while a report is processed.
    /// </summary>
    public interface IErrorManager : IEngineService
    {
        void AddError(EngineError engineError);

        IEnumerable<EngineError> Errors { get; }

        bool ContainsFatalErrors { get; }
    }
}
