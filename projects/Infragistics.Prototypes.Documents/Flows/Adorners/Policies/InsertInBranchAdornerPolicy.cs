/*
 * Declares a distinct policy type that keeps ExplicitPolicy's behaviour unchanged.
 */
using Infragistics.Prototypes.Documents.Policies;
namespace Infragistics.Prototypes.Documents.Flows.Adorners.Policies
{
    public class InsertInBranchAdornerPolicy : ExplicitPolicy
    {
    }
}
