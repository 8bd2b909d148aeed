/*
 * Declares a policy adding nothing to MultipleExplicitPolicy, from which all its behavior comes.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class HighlightContainerAdornerPolicy : Infragistics.Prototypes.Documents.Policies.MultipleExplicitPolicy
    {
    }
}
