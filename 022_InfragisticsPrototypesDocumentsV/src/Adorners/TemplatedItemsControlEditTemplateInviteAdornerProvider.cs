/*
 * Hands out pooled edit-template invite adorners for controls reported by
 * TemplatedItemsControlNoItemsPolicy.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using Infragistics.Designers;
	using Infragistics.Designers.Layers;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
	using Infragistics.Prototypes.Rendering;

	[UsesItemPolicy(typeof(TemplatedItemsControlNoItemsPolicy))]
	public class TemplatedItemsControlEditTemplateInviteAdornerProvider : ReusableAdornerProvider<TemplatedItemsControlEditTemplateInviteAdorner>
	{
		public TemplatedItemsControlEditTemplateInviteAdornerProvider(DesignerServices services) : base(services)
		{
		}

		/// <summary>
		/// Uses the provider-based constructor, so each pooled adorner loads its markup and takes
		/// the overlay Z-index.
		/// </summary>
		protected override TemplatedItemsControlEditTemplateInviteAdorner CreatePooledAdorner()
		{
			return new TemplatedItemsControlEditTemplateInviteAdorner(this);
		}
	}
}
