/*
 * Collects three separate lists across all fixers run on a document: errors, unfixed errors and
 * fixes. Only the unfixed list decides whether DocumentFixer reports success or failure.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public class FixReport
    {
        #region Fields

        private readonly List<ErrorDescription> _unfixedErrors = new List<ErrorDescription>();
        private readonly List<ErrorDescription> _errors = new List<ErrorDescription>();
        private readonly List<FixDescription> _fixes = new List<FixDescription>();

        #endregion Fields

        #region Properties

        public ReadOnlyCollection<ErrorDescription> UnfixedErrors
        {
            // Each read wraps the live list in a new read-only view instead of copying it, so a
            // wrapper obtained earlier still shows errors reported later.
            get { return new ReadOnlyCollection<ErrorDescription>(this._unfixedErrors); }
        }

        public ReadOnlyCollection<ErrorDescription> Errors
        {
            get { return new ReadOnlyCollection<ErrorDescription>(this._errors); }
        }

        public ReadOnlyCollection<FixDescription> Fixes
        {
            get { return new ReadOnlyCollection<FixDescription>(this._fixes); }
        }
        #endregion Properties

        #region Methods

        public void ReportError(ErrorDescription error)
        {
            this._errors.Add(error);
        }

        public void ReportFix(FixDescription fix)
        {
            this._fixes.Add(fix);
        }

        public void ReportUnfixedError(ErrorDescription error)
        {
            this._unfixedErrors.Add(error);
        }
        #endregion Methods
    }
}
