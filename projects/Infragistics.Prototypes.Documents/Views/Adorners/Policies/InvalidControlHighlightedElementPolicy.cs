/*
 * Declares a policy adding nothing to ExplicitPolicy, whose behavior it inherits.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class InvalidControlHighlightedElementPolicy : Infragistics.Prototypes.Documents.Policies.ExplicitPolicy
    {
    }
}
