/*
 * Builds OffsetAdorner instances for items in OffsetAdornerPolicy, giving each one this provider's
 * DesignerServices.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    /// <summary>
    /// One offset adorner per item that OffsetAdornerPolicy holds.
    /// </summary>
    [UsesItemPolicy(typeof(OffsetAdornerPolicy))]
    public class OffsetAdornerProvider : ReusableAdornerProvider<OffsetAdorner>
    {
        public OffsetAdornerProvider(DesignerServices services) : base(services, 1)
        { }

        protected override OffsetAdorner CreatePooledAdorner()
        {
            // Each new adorner shares the services passed to this provider's constructor.
            return new OffsetAdorner(Services);
        }
    }
}
