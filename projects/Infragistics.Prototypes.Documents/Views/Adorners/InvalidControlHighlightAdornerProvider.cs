/*
 * Same pooled highlight provider, but driven by InvalidControlHighlightedElementPolicy. It differs
 * from its base only in building its adorners with true as the second constructor argument.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(InvalidControlHighlightedElementPolicy))]
    public class InvalidControlHighlightAdornerProvider : HighlightAdornerProvider
    {
        public InvalidControlHighlightAdornerProvider(DesignerServices services)
            : base(services)
        {
        }

        protected override HighlightAdorner CreatePooledAdorner()
        {
            return new HighlightAdorner(this, true);
        }
    }
}
