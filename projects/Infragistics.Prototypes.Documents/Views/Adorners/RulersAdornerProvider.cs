namespace Infragistics.Prototypes.Documents.Views.Adorners {
	using Policies;

	/// <summary>
	/// The provider for an adorner, that shows the rulers on the SL prototype's designer, where rulers framework is used.
	/// </summary>
	[Infragistics.Designers.UsesItemPolicy(typeof(DisplayingRulersPolicy))]
	public class RulersAdornerProvider : Infragistics.Prototypes.Documents.Adorners.ReusableAdornerProvider<RulersAndGuidesAdorner> {
		/// <summary>
		/// The services are kept so that every pooled adorner is built against the same designer
		/// services as the provider.
		/// </summary>
		private Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices _services;

		/// <summary>
		/// Initializes a new instance of the <see cref="Infragistics.Prototypes.Documents.Views.Adorners.RulersAdornerProvider"/> class.
		/// </summary>
		/// <param name="services">The view designer services.</param>
		public RulersAdornerProvider(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices services) : base(services) {
			_services = services;
		}
		/// <summary>
		/// Creates a new of instance of the <see cref="Infragistics.Prototypes.Documents.Views.Adorners.RulersAndGuidesAdorner"/> class.
		/// </summary>
		/// <returns>The created instance of the <see cref="Infragistics.Prototypes.Documents.Views.Adorners.RulersAndGuidesAdorner"/> class.</returns>
		protected sealed override RulersAndGuidesAdorner CreatePooledAdorner() {
			// The base pool calls this when it needs another instance. Each call creates a fresh
			// adorner that shares this provider's services.
			return new RulersAndGuidesAdorner(_services);
		}
	}
}
