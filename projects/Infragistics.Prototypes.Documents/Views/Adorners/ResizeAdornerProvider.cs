/*
 * Hands out resize adorners from the pool in the reusable base provider, passing the designer
 * services and the value 1 to it. CreatePooledAdorner supplies each new pooled instance.
 */
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Designers.Features;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [global::Infragistics.Designers.UsesItemPolicy((typeof(ResizePolicy)))]
    public class ResizeAdornerProvider : ReusableAdornerProvider<ResizeAdorner>
    {
        public ResizeAdornerProvider(DesignerServices designerServices)
            : base(designerServices, 1)
        {
        }

        protected override ResizeAdorner CreatePooledAdorner()
        {
            return new ResizeAdorner();
        }
    }
}
