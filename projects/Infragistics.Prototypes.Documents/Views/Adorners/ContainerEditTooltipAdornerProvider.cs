/*
 * Supplies pooled edit-tooltip adorners for the editable-container-selected policy, passing
 * designer services to each adorner it creates.
 */
using System.ComponentModel.Composition;
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	[UsesItemPolicy(typeof (EditableContainerSelectedPolicy))]
	public class ContainerEditTooltipAdornerProvider : ReusableAdornerProvider<ContainerEditTooltipAdorner>
	{
		public ContainerEditTooltipAdornerProvider(DesignerServices designerServices)
			: base(designerServices)
		{

		}

		/// <summary>
		/// Each pooled adorner receives the provider's Services.
		/// </summary>
		protected override ContainerEditTooltipAdorner CreatePooledAdorner()
		{
			return new ContainerEditTooltipAdorner(Services);
		}
	}
}
