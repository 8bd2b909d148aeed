/*
 * Hands out pooled RotateAdorner instances, tied to RotateAdornerPolicy by attribute. Each new
 * pool entry receives this provider and the services, which must be ViewDesignerServices for the
 * cast to succeed.
 */
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(RotateAdornerPolicy))]
    public class RotateAdornerProvider : ReusableAdornerProvider<RotateAdorner>
    {
        public RotateAdornerProvider(ViewDesignerServices services)
            : base(services)
        {
        }

        protected sealed override RotateAdorner CreatePooledAdorner()
        {
            return new RotateAdorner(this, (ViewDesignerServices)Services);
        }
    }
}
