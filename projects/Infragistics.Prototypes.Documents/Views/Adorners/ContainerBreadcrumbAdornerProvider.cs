namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using Infragistics.Designers;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
	using Infragistics.Prototypes.Documents.Views.Services;

	/// <summary>
	/// Provides a container breadcrumb adorner.
	/// </summary>
	[UsesItemPolicyAttribute(typeof(EditingContainerPolicy))]
	public class ContainerBreadcrumbAdornerProvider : ReusableAdornerProvider<ContainerBreadcrumbAdorner>
	{
		private readonly ViewDesignerServices _services;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerBreadcrumbAdornerProvider"/> class.
		/// </summary>
		/// <param name="designerServices">The designer services instance.</param>
		public ContainerBreadcrumbAdornerProvider(DesignerServices designerServices)
			: base(designerServices)
		{
			// The breadcrumb adorner needs ViewDesignerServices. The as-cast leaves _services null
			// for any other services type, and every pooled adorner receives that value.
			_services = designerServices as ViewDesignerServices;
		}

		/// <summary>
		/// Allocates a new instance of the <see cref="ContainerBreadcrumbAdorner"/> class.
		/// </summary>
		/// <returns>THe newly allocated <see cref="ContainerBreadcrumbAdorner"/> instance.</returns>
		protected override ContainerBreadcrumbAdorner CreatePooledAdorner()
		{
			// Each pooled breadcrumb shares this provider's services instance.
			return new ContainerBreadcrumbAdorner(_services);
		}
	}
}
