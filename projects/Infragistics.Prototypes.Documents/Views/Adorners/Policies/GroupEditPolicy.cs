/*
 * ExplicitPolicy subclass with no members of its own; it differs from its base only by type.
 */
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class GroupEditPolicy : ExplicitPolicy
    {
    }
}
