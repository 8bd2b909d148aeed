/*
 * Supplies reusable HighlightAdorner instances for the elements that HighlightedElementPolicy
 * selects. Each new pooled adorner is built with false as its second constructor argument.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(HighlightedElementPolicy))]
    public class HighlightAdornerProvider : ReusableAdornerProvider<HighlightAdorner>
    {
        public HighlightAdornerProvider(DesignerServices services)
            : base(services)
        {
        }

        protected override HighlightAdorner CreatePooledAdorner()
        {
            return new HighlightAdorner(this, false);
        }
    }
}
