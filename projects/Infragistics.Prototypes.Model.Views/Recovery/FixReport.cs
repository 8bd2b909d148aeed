using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Keeps a list of errors found in a document and a list of fixes that are applied.
    /// </summary>
    public class FixReport
    {
        /// <summary>
        /// Unfixed errors are kept apart from Errors; ReportUnfixedError does not add to Errors, so
        /// a complete list needs both.
        /// </summary>
        private readonly List<ErrorDescription> _unfixedErrors = new List<ErrorDescription>();
        private readonly List<ErrorDescription> _errors = new List<ErrorDescription>();
        private readonly List<FixDescription> _fixes = new List<FixDescription>();

        /// <summary>
        /// Gets a list of errors that were not fixed.
        /// </summary>
        /// <remarks>Indicates if the document should be discarded due to critical errors.</remarks>
        public ReadOnlyCollection<ErrorDescription> UnfixedErrors
        {
            // Each call wraps the live list: callers can't add to it, but a wrapper they hold
            // shows later reports.
            get { return new ReadOnlyCollection<ErrorDescription>(_unfixedErrors); }
        }
        /// <summary>
        /// Gets a list of errors found in the document.
        /// </summary>
        public ReadOnlyCollection<ErrorDescription> Errors
        {
            get { return new ReadOnlyCollection<ErrorDescription>(_errors); }
        }
        /// <summary>
        /// Gets a list of fixes applied to the document.
        /// </summary>
        public ReadOnlyCollection<FixDescription> Fixes
        {
            get { return new ReadOnlyCollection<FixDescription>(_fixes); }
        }

        /// <summary>
        /// Reports an error that was found in a document.
        /// </summary>
        /// <param name="error">A description of the found error.</param>
        public void ReportError(ErrorDescription error)
        {
            _errors.Add(error);
        }

        /// <summary>
        /// Reports a fix that was applied to a document.
        /// </summary>
        /// <param name="fix">A description of the applied fix.</param>
        public void ReportFix(FixDescription fix)
        {
            _fixes.Add(fix);
        }

        /// <summary>
        /// Reports an error that was not fixed in a document.
        /// </summary>
        /// <param name="error">A description of the unfixed error.</param>
        public void ReportUnfixedError(ErrorDescription error)
        {
            // Any entry here makes DocumentFixer stop and return Failed. Entries are not
            // de-duplicated.
            _unfixedErrors.Add(error);
        }
    }
}
