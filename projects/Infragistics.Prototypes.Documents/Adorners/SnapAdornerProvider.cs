/*
 * Owns a single SnapAdorner, attaches it to the designer's model root whenever it is activated,
 * and passes ShowSnaps and ClearSnaps calls on to that adorner.
 */
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Adorners
{
    [UsesItemPolicy(typeof(InteractiveOperationPolicy))]
    public class SnapAdornerProvider : AdornerProvider
    {
        private readonly DesignerServices _services;
        private readonly SnapAdorner _snapAdorner;

        public SnapAdornerProvider(DesignerServices services)
        {
            _services = services;
            // One adorner instance is created here and reused across every activation.
            _snapAdorner = new SnapAdorner(services);
        }

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            // The model and visual passed in are ignored: the adorner list is reset, and the one
            // adorner is reconfigured against the model root so that it covers the whole surface
            // rather than the activated item.
            Adorners.Clear();
            _snapAdorner.Configure(_services.ModelTargetRoot, (FrameworkElement)_services.ToVisual(_services.ModelTargetRoot));
            Adorners.Add(_snapAdorner);
        }

        public void ClearSnaps()
        {
            _snapAdorner.ClearSnaps();
        }

        public void ShowSnaps(UIElement visual, Bounds newBounds)
        {
          _snapAdorner.ShowSnaps(visual, newBounds);
        }
    }
}
