/*
 * Provides pooled RotateAdorner instances for items selected by RotateAdornerPolicy. Each one is
 * constructed with this provider and the provider's Services cast to ViewDesignerServices.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using System.Windows;
	using Infragistics.Designers;
	using Infragistics.Designers.Layers;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Visitors;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Flows;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Rendering;

	[UsesItemPolicy(typeof(RotateAdornerPolicy))]
	public class RotateAdornerProvider : ReusableAdornerProvider<RotateAdorner>
	{
		public RotateAdornerProvider(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices services) : base(services)
		{
		}

		/// <summary>
		/// Sealed, so subclasses cannot change how rotate adorners are built. The cast throws
		/// InvalidCastException if Services is not a ViewDesignerServices.
		/// </summary>
		protected sealed override RotateAdorner CreatePooledAdorner()
		{
			return new RotateAdorner(this, (Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices)this.Services);
		}
	}
}
