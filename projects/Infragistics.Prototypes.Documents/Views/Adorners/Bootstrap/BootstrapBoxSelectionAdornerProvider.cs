/*
 * Supplies selection adorners for the boxes tracked by BootstrapBoxAdornerPolicy, creating pooled
 * BootstrapBoxSelectionAdorner instances through the reusable provider base.
 */
using System.Windows;
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    [UsesItemPolicy(typeof(BootstrapBoxAdornerPolicy))]
    public class BootstrapBoxSelectionAdornerProvider : ReusableAdornerProvider<BootstrapBoxSelectionAdorner>
	{
        public BootstrapBoxSelectionAdornerProvider(ViewDesignerServices designerServices)
            : base(designerServices, 2)
        { }

        protected override BootstrapBoxSelectionAdorner CreatePooledAdorner()
        {
            // The cast requires that the services handed to the constructor are a
            // ViewDesignerServices, which the constructor's parameter type ensures.
            return new BootstrapBoxSelectionAdorner(this, (ViewDesignerServices)Services);
        }
	}
}
