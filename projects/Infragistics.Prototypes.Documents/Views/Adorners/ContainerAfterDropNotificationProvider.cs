namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using Infragistics.Designers;
	using Infragistics.Designers.Features;
	using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
	using Infragistics.Prototypes.Documents.Adorners;


	/// <summary>
	/// Provides a container after drop notification adorner.
	/// </summary>
	[UsesItemPolicyAttribute(typeof(ContainerAfterDropNotificationPolicy))]
	public class ContainerAfterDropNotificationProvider : ReusableAdornerProvider<ContainerAfterDropNotificationAdorner>
	{
		/// <summary>
		/// The same policy instance is passed to every pooled adorner, so each finished flash
		/// deactivates through it.
		/// </summary>
		private readonly ContainerAfterDropNotificationPolicy _containerDropNotificationPolicy;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerAfterDropNotificationProvider"/> class.
		/// </summary>
		/// <param name="designerServices">The designer services instance.</param>
		/// <param name="containerDropNotificationPolicy">The drop notification policy.</param>
		public ContainerAfterDropNotificationProvider(DesignerServices designerServices, ContainerAfterDropNotificationPolicy containerDropNotificationPolicy)
			: base(designerServices)
		{
			_containerDropNotificationPolicy = containerDropNotificationPolicy;
		}

		/// <summary>
		/// Allocates a new instance of the <see cref="ContainerAfterDropNotificationAdorner"/> class.
		/// </summary>
		/// <returns>THe newly allocated <see cref="ContainerAfterDropNotificationAdorner"/> instance.</returns>
		protected override ContainerAfterDropNotificationAdorner CreatePooledAdorner()
		{
			// The adorner gets the policy only through its constructor, so the pool must build it
			// here.
			return new ContainerAfterDropNotificationAdorner(_containerDropNotificationPolicy);
		}
	}
}
