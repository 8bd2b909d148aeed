/*
 * Owns one SnapAdorner and passes show and clear calls through to it. On activation it configures
 * the adorner against the visual of the model root, not the element being activated. It then makes
 * that adorner the only entry in the collection.
 */
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Adorners {
	[UsesItemPolicy(typeof(InteractiveOperationPolicy))]
	public class SnapAdornerProvider : AdornerProvider {
		private readonly DesignerServices _services;
		private readonly SnapAdorner _snapAdorner;

		public SnapAdornerProvider(DesignerServices services) {
			_services = services;
			// The adorner is created once per provider and reused on every activation.
			_snapAdorner = new SnapAdorner(services);
		}

		public override void Activate(DataObject model, FrameworkElement visual) {
			// Clearing first keeps repeated activations from adding the same adorner more than
			// once.
			Adorners.Clear();
			_snapAdorner.Configure(_services.ModelRoot, (FrameworkElement)_services.ToVisual(_services.ModelRoot));
			Adorners.Add(_snapAdorner);
		}

		public void ClearSnaps() { _snapAdorner.ClearSnaps(); }

		public void ShowSnaps(UIElement visual, Bounds newBounds) {
			_snapAdorner.ShowSnaps(visual, newBounds);
		}
	}
}
