/*
 * Contract for one recovery step. DocumentFixer calls the view overload first, then the per-object
 * overload for each distinct object reached, and then Fix.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public interface IFixer
    {
        #region Methods

        bool PrepareFix(View view, FixReport fixReport);

        VisitorAction PrepareFix(DataObject source, DataProperty property, DataObject value, FixReport fixReport);

        void Fix(FixReport report);
        #endregion Methods
    }
}
