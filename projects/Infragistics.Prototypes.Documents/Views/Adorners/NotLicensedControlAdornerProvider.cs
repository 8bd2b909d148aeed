/*
 * Supplies pooled NotLicensedControlAdorner instances for the items that NotLicensedControlPolicy,
 * named in the attribute, exposes. Each adorner is built in code so that it receives the designer
 * services.
 */
using System.Windows;
using System.Windows.Ink;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Designers;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Rendering;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Extensions;
using NotLicensedControlPolicy = Infragistics.Prototypes.Documents.Views.Adorners.Policies.NotLicensedControlPolicy;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(NotLicensedControlPolicy))]
    public class NotLicensedControlAdornerProvider : ReusableAdornerProvider<NotLicensedControlAdorner>
    {
        public NotLicensedControlAdornerProvider(DesignerServices services) : base (services, 200)
        { }

        // Can't map to an XAML resource, because we need Services to build the adorner
        protected override NotLicensedControlAdorner CreatePooledAdorner()
        {
            // Services must be a ViewDesignerServices or the cast throws, and passing this gives
            // the adorner its provider.
            return new NotLicensedControlAdorner(this, (ViewDesignerServices)Services);
        }
    }
}
