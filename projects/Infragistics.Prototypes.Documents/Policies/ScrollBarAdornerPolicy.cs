/*
 * An explicit policy type that adds nothing to ExplicitPolicy.
 */
namespace Infragistics.Prototypes.Documents.Policies
{
    public class ScrollBarAdornerPolicy : ExplicitPolicy
    {
    }
}
