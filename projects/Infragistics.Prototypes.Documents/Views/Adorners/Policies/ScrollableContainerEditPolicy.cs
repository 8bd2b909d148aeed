/*
 * Declares an explicit policy with no members of its own, so all of its behaviour comes from
 * ExplicitPolicy.
 */
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class ScrollableContainerEditPolicy : ExplicitPolicy
    {
    }
}
