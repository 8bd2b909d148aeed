/*
 * Finds view elements that share an Id. The id set is reset when the view is presented, and each
 * later element whose Id is already in the set is reported as an unfixed error. Fix repairs
 * nothing, so any duplicate makes the document fix fail.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public class DuplicateIdFixer : IFixer
    {
        #region Fields

        private HashSet<string> _ids;

        #endregion Fields

        #region Methods

        public bool PrepareFix(View view, FixReport fixReport)
        {
            // The per-object overload adds to this set, so this call must come before it.
            this._ids = new HashSet<string>();
            return false;
        }

        public VisitorAction PrepareFix(DataObject source, DataProperty property, DataObject value, FixReport fixReport)
        {
            var element = value as ViewElement;
            if (element != null && !_ids.Add(element.Id))
            {
                fixReport.ReportUnfixedError(new ErrorDescription(
                    ErrorKind.DuplicateElementId,
                    SR.ErrorDescriptionDuplicateElementId(element.Id)));
                return VisitorAction.Return(null);
            }

            return VisitorAction.Continue;
        }

        public void Fix(FixReport report)
        {
            // Nothing to do here!
        }

        #endregion Methods
    }
}
