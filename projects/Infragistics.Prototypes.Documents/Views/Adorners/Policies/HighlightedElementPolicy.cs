/*
 * Policy with no behaviour beyond MultipleExplicitPolicy; its parameterless constructor does
 * nothing.
 */
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class HighlightedElementPolicy :
        MultipleExplicitPolicy
    {
        public HighlightedElementPolicy()
        {
        }
    }
}
