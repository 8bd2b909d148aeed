/*
 * Supplies pooled AssociateUIAdorner instances for items under AssociateUIAdornerPolicy. Each new
 * adorner gets this provider and the flow designer services, and it is placed at the selection
 * z-index.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Flows.Adorners.Policies;
using Infragistics.Prototypes.Documents.Flows.Services;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    [UsesItemPolicy(typeof(AssociateUIAdornerPolicy))]
    public class AssociateUIAdornerProvider : ReusableAdornerProvider<AssociateUIAdorner>
    {
        #region Constructor

        public AssociateUIAdornerProvider(FlowDesignerServices services)
            : base(services)
        {
        }

        #endregion // Constructor

        #region Methods Overrides

        protected override AssociateUIAdorner CreatePooledAdorner()
        {
            // Casting Services through object to FlowDesignerServices always compiles whatever its
            // declared type is, and the cast is checked only at run time.
            var adorner = new AssociateUIAdorner(this, (FlowDesignerServices)(object)this.Services);
            adorner.SetZIndex(AdornerIndex.Selection);
            return adorner;
        }

        #endregion // Methods Overrides
    }
}
