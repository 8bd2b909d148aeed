namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Designers;
	using Infragistics.Designers.Features;
	using System.Windows;

	/// <summary>
	/// Provides a chrome adorner.
	/// </summary>
	[UsesItemPolicyAttribute(typeof(ChromeAdornerPolicy))]
	public class ChromeAdornerProvider : AdornerProvider
	{
		/// <summary>
		/// Adorner created on the first Activate and kept for later activations.
		/// </summary>
		private readonly ViewDesignerServices _services;
		private ChromeAdorner _adorner;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChromeAdornerProvider"/> class.
		/// </summary>
		/// <param name="services">The designer services instance.</param>
		public ChromeAdornerProvider(ViewDesignerServices services)
		{
			_services = services;
		}

		/// <summary>
		/// Activates the adorner provider for the given model.
		/// </summary>
		/// <param name="model">The model being adorned.</param>
		/// <param name="visual">The visual being adorned.</param>
		public override void Activate(DataObject model, FrameworkElement visual)
		{
			// Created once per provider. Each activation only reconfigures it for the new model
			// and visual.
			if (_adorner == null)
				_adorner = new ChromeAdorner(_services);
			_adorner.Configure(model, visual);
			// Clearing first keeps the collection at exactly one entry when Activate repeats.
			Adorners.Clear();
			Adorners.Add(_adorner);
		}
		/// <summary>
		/// Disposes the adorner provider.
		/// </summary>
		public override void Deactivate()
		{
			// Only removes the adorner from the collection. The instance is reused by the next
			// Activate.
			Adorners.Clear();
			base.Deactivate();
		}
	}
}
