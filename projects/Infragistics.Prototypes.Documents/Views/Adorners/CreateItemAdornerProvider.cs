/*
 * Provides create-item adorners under the direct-manipulation item policy. It only overrides the
 * base provider's CreateAdorner factory.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(DirectManipulationPolicy))]
    public class CreateItemAdornerProvider : CellMultiActionAdornerProvider<CreateItemAdorner, CreateItemTask.Action>
    {
        public CreateItemAdornerProvider(DesignerServices services)
            : base(services)
        {
        }

        /// <summary>
        /// Each adorner gets the same designer services the provider was constructed with.
        /// </summary>
        protected override CreateItemAdorner CreateAdorner(DesignerServices services)
        {
            return new CreateItemAdorner(services);
        }
    }
}
