/*
 * Two pooled providers of HighlightAdorner that differ only in the item policy that selects the
 * elements they adorn and in the flag passed to each new adorner. The ordinary provider passes
 * false, and the invalid-control provider passes true.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Designers;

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

    [UsesItemPolicy(typeof(InvalidControlHighlightedElementPolicy))]
    public class InvalidControlHighlightAdornerProvider : HighlightAdornerProvider
    {
        public InvalidControlHighlightAdornerProvider(DesignerServices services)
            : base(services)
        {
        }

        /// <summary>
        /// This override replaces the base factory, so every adorner this provider pools carries
        /// true and never the ordinary provider's false.
        /// </summary>
        protected override HighlightAdorner CreatePooledAdorner()
        {
            return new HighlightAdorner(this, true);
        }
    }
}
