/*
 * Declares an ExplicitPolicy subtype with no members of its own, so it behaves exactly like its
 * base.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class NewEditInPlacePolicy : ExplicitPolicy
    {
    }
}
