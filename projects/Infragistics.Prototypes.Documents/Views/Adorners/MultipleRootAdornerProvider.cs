/*
 * Supplies a single MultipleRootAdorner for the items that MultipleRootPolicy chooses, as the
 * attribute names. The adorner is built on the first Activate and reused after that. Each
 * activation reconfigures it for the new model and visual and makes it the only entry in Adorners.
 */
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(MultipleRootPolicy))]
    public class MultipleRootAdornerProvider :
        AdornerProvider
    {
        readonly ViewDesignerServices _services;
        /// <summary>
        /// Cached across activations, and null until the first Activate builds it.
        /// </summary>
        MultipleRootAdorner _adorner;

        public MultipleRootAdornerProvider(ViewDesignerServices services)
        {
            _services = services;
        }

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            base.Activate(model, visual);

            if (_adorner == null)
            {
                _adorner = BuildAdorner();
            }

            _adorner.Configure(model, visual);
            // Clearing before adding keeps the reused adorner from being listed twice across
            // repeated activations.
            this.Adorners.Clear();
            this.Adorners.Add(_adorner);
        }

        MultipleRootAdorner BuildAdorner()
        {
            var adorner = new MultipleRootAdorner(_services);
            var placements = new AdornerPlacementCollection(true);
            placements.SizeRelativeToContentWidth(1, 0);
            placements.SizeRelativeToContentHeight(1, 0);
            adorner.SetPlacements(placements);
            return adorner;
        }
    }
}
