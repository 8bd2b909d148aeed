/*
 * Collects engine errors in one in-memory list and reports whether any of them is fatal. MEF
 * exports it as an IEngineService tagged with IErrorManager as its ServiceType metadata. Additions
 * are serialized by locking the list itself.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using System.ComponentModel.Composition;

    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IErrorManager))]
    internal class ErrorManager : IErrorManager, IEngineService
    {
        private readonly IList<EngineError> _loggedErrors = new List<EngineError>();
        
        public void AddError(EngineError engineError)
        {
            lock (this._loggedErrors)
            {
                this._loggedErrors.Add(engineError);
            }
        }

        public IEnumerable<EngineError> Errors
        {
            get
            {
                // Hands out the live list, not a copy, so errors added later show up to anyone
                // holding this sequence.
                return this._loggedErrors;
            }
        }

        public bool ContainsFatalErrors
        {
            get
            {
                // False when nothing is logged; one Fatal entry among any number of lower-severity
                // ones makes it true.
                return this._loggedErrors.Any(x => x.ErrorSeverity == ErrorSeverity.Fatal);
            }
        }
    }
}
