using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Reports duplicated <see cref="ViewElement"/> instances 
    /// with the same <see cref="ViewElement.IdProperty"/> value.
    /// </summary>
    public class DuplicateIdFixer : IFixer
    {
        private HashSet<string> _ids;

        /// <summary>
        /// Called by the fixing framework to prepare for document fixing.
		/// </summary>
        public bool PrepareFix(View view, FixReport fixReport)
        {
            // A fresh set per run, so ids from a previous document don't count as duplicates.
            _ids = new HashSet<string>();
            // False makes DocumentFixer walk the view and call the per-object overload.
            return false;
        }

        /// <summary>
        /// Called by the fixing framework before the document is fixed and the fixes are reported.
        /// </summary>
        /// <returns>A <see cref="VisitorAction"/> value that determines how visiting proceeds.</returns>
        public VisitorAction PrepareFix(DataObject source, DataProperty property, DataObject value, FixReport fixReport)
        {
            var elem = value as ViewElement;
            // Ids compare ordinally and case-sensitively; the first element with a given id claims
            // it.
            if (elem != null && _ids.Add(elem.Id) == false)
            {
                // Duplicates are reported as unfixed and Fix repairs nothing, so DocumentFixer
                // stops and returns Failed.
                fixReport.ReportUnfixedError(
                    new ErrorDescription(
                        ErrorKind.DuplicateElementId,
                        SR.ErrorDescriptionDuplicateElementId(elem.Id)));
                return VisitorAction.Return(null);
            }
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called by the fixing framework to fix the errors in the document.
        /// </summary>
        /// <param name="report">The report that stores the applied fixes.</param>
        public void Fix(FixReport report)
        {
        }
	}
}
