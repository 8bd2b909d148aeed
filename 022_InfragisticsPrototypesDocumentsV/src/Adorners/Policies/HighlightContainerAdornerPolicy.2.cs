/*
 * Declares a MultipleExplicitPolicy with nothing added: no state, no event handling and an empty
 * constructor, so all item handling comes from the base class.
 */
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class HighlightContainerAdornerPolicy : MultipleExplicitPolicy
    {
        public HighlightContainerAdornerPolicy()
        {
        }
    }
}
