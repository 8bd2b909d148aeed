/*
 * Supplies ResizeAdorner instances for items chosen by ResizePolicy. Each pooled adorner is built
 * with the parameterless constructor, which loads its markup, and the provider passes 1 to the
 * base constructor along with the designer services.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using System.Windows;
	using Infragistics.Designers;
	using Infragistics.Designers.Layers;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Rendering;

	[UsesItemPolicy(typeof(ResizePolicy))]
	public class ResizeAdornerProvider : ReusableAdornerProvider<ResizeAdorner>
	{
		public ResizeAdornerProvider(DesignerServices designerServices)
			:base(designerServices, 1)
		{
		}

		protected override ResizeAdorner CreatePooledAdorner()
		{
			return new ResizeAdorner();
		}
	}
}
