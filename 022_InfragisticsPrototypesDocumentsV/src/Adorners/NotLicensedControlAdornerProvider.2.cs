/*
 * Supplies pooled NotLicensedControlAdorner instances. The UsesItemPolicy attribute ties it to
 * NotLicensedControlPolicy, and each new adorner gets the provider and the view-specific services
 * it needs for deleting.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(NotLicensedControlPolicy))]
    public class NotLicensedControlAdornerProvider : ReusableAdornerProvider<NotLicensedControlAdorner>
    {
        public NotLicensedControlAdornerProvider(DesignerServices services)
            : base(services, 200)
        {
        }

        protected override NotLicensedControlAdorner CreatePooledAdorner()
        {
            // Services is cast to ViewDesignerServices, so this provider only works with view
            // designer services.
            return new NotLicensedControlAdorner(this, (ViewDesignerServices)Services);
        }
    }
}
