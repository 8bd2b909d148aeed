/*
 * Declares a policy adding nothing to MultipleExplicitPolicy, whose behavior it inherits.
 */
using Infragistics.Prototypes.Documents.Policies;
using System.Windows;


namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class InteractionsHighlightPolicy : MultipleExplicitPolicy
    {
    }
}
